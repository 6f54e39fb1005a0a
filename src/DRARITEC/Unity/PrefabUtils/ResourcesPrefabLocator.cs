/*
 * Maps prefab names to Resources paths kept in a serialized list. A name matches a full path or
 * its last segment, and the first match is loaded. For example "UI/Pause" matches "Pause" but not
 * "use". With no match it logs an error and returns null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

namespace DRARITEC.Unity.PrefabUtils
{
  public class ResourcesPrefabLocator : MonoBehaviour
  {
    [SerializeField]
    protected List<string> _prefabPaths = new List<string>();

    public List<string> PrefabPaths { get { return _prefabPaths; } }

    public GameObject GetPrefab(string prefabName)
    {
      var prefabPath = _prefabPaths.FirstOrDefault((p) => p == prefabName || p.EndsWith("/" + prefabName));
      if (prefabPath == null)
      {
        Debug.LogError(string.Format("Couldn't find prefab with name \"{0}\"! Check ResourcesPrefabLocator config!", prefabName));
        return null;
      }

      return Resources.Load<GameObject>(prefabPath);
    }
  }
}
