/*
 * Stands in for a prefab in the scene and replaces itself with an instance of it, either on Awake
 * or when one of the static lookups finds it. Instantiate creates the copy, lets SetupInstance
 * give it the placeholder's parent, name and local layout, notifies the placeholder's components
 * through SendMessage, and then destroys the placeholder. The lookups return the new instance in
 * place of the placeholder.
 */
using DRARITEC.Unity.Extensions;
using System;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Unity.PrefabUtils
{
  public class PrefabRef : MonoBehaviour
  {
    public GameObject prefab;
    public bool dontChangeParent;
    public bool usePrefabPosition;

    /// <summary>
    /// Set at the start of Instantiate, so Awake skips instantiation if a lookup already did it.
    /// </summary>
    private bool _instantiated;

    /// <summary>
    /// Returns null both when nothing matches and when a matching placeholder failed to
    /// instantiate, because the placeholder is destroyed either way.
    /// </summary>
    public static GameObject Find(string name)
    {
      var nativeObject = GameObject.Find(name);

      if (nativeObject == null)
      {
        return null;
      }

      if (nativeObject.GetComponent<PrefabRef>() != null)
      {
        return nativeObject.GetComponent<PrefabRef>().Instantiate();
      }

      return nativeObject;
    }

    public static GameObject FindChild(GameObject root, string name)
    {
      var nativeObjectTransform = root.transform.Find(name);

      if (nativeObjectTransform == null)
      {
        return null;
      }

      if (nativeObjectTransform.gameObject.GetComponent<PrefabRef>() != null)
      {
        return nativeObjectTransform.gameObject.GetComponent<PrefabRef>().Instantiate();
      }

      return nativeObjectTransform.gameObject;
    }

    public static T FindComponentInChildren<T>(GameObject root) where T : Component
    {
      // Objects that already carry a T win; only if none do are placeholders whose prefab has a T
      // searched and instantiated.
      var obj = GameObjectUtils.FindObjects(root, o => o.HasComponent<T>()).FirstOrDefault();
      if (obj != null)
      {
        return obj.GetComponent<T>();
      }
      else
      {
        obj = GameObjectUtils.FindObjects(root, o =>
        {
          return o.GetComponents<PrefabRef>().Any(x => x.prefab != null && x.prefab.HasComponent<T>());
        }).FirstOrDefault();

        if (obj != null)
        {
          return obj.GetComponents<PrefabRef>().FirstOrDefault(x => x.prefab.HasComponent<T>()).Instantiate().GetComponent<T>();
        }
        else
        {
          return null;
        }
      }
    }

    private void Awake()
    {
      if (!_instantiated)
      {
        Instantiate();
      }
    }

    private GameObject Instantiate()
    {
      _instantiated = true;
      GameObject instance = null;

      try
      {
        instance = CreateInstance();

        if (SetupInstance(instance))
        {
          // Sent before the placeholder is destroyed, so its own components can still receive the
          // new instance.
          gameObject.SendMessage("OnInstantiate", instance, SendMessageOptions.DontRequireReceiver);
          Debug.Log("<color=#FF9090>Prefab '" + name + "' instantiated</color>");
        }
      }
      catch (Exception e)
      {
        Debug.LogError(e.Message + " : " + gameObject.name);
      }

      // Runs even after a failure or exception, in which case the caller gets null.
      DestroyImmediate(gameObject);
      return instance;
    }

    protected virtual GameObject CreateInstance()
    {
      // Uses world position and rotation; SetupInstance later overwrites them with local values
      // once the instance is reparented.
      var result = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
      if (result == null)
      {
        Debug.LogError(gameObject.GetPath() + " : can't create instance!");
      }
      return result;
    }

    private bool SetupInstance(GameObject go)
    {
      if (go != null)
      {
        if (!dontChangeParent)
        {
          go.transform.Reparent(transform.parent);
        }

        go.name = gameObject.name;

        if (!usePrefabPosition)
        {
          if (transform is RectTransform && go.transform is RectTransform)
          {
            CopyRectTransformValues(transform as RectTransform, go.transform as RectTransform);
          }
          else
          {
            go.transform.localPosition = transform.localPosition;
          }
          go.transform.localRotation = transform.localRotation;
        }

        // Scale is always reset to one, whatever the placeholder's or the prefab's scale.
        go.transform.localScale = Vector3.one;
        return true;
      }
      return false;
    }

    private static void CopyRectTransformValues(RectTransform source, RectTransform destination)
    {
      // Pivot and anchors are copied first because offsets and anchored position are measured
      // relative to them.
      destination.pivot = source.pivot;
      destination.anchorMax = source.anchorMax;
      destination.anchorMin = source.anchorMin;
      destination.offsetMax = source.offsetMax;
      destination.offsetMin = source.offsetMin;
      destination.anchoredPosition = source.anchoredPosition;
      destination.anchoredPosition3D = source.anchoredPosition3D;
    }
  }
}
