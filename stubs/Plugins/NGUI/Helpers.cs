// Stands in for NGUI: BetterList, NGUITools and NGUIMath.
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
    private readonly List<T> _items = new List<T>();

    public int size
    {
        get { return _items.Count; }
    }

    public T this[int i]
    {
        get { return _items[i]; }
        set { _items[i] = value; }
    }

    public void Add(T item)
    {
        _items.Add(item);
    }

    public bool Remove(T item)
    {
        return _items.Remove(item);
    }
}

public static class NGUITools
{
    /// <summary>
    /// Instantiates the prefab under the parent, at the parent's origin and on its layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    /// <summary>
    /// Detaches a game object from its parent at once, so grids no longer count it, and destroys it.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj != null)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.parent = null;
            }
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// The first UI camera, else the first camera, that draws the layer.
    /// </summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera uiCamera in UICamera.list)
        {
            Camera cam = uiCamera.GetComponent<Camera>();
            if ((cam.cullingMask & mask) != 0)
            {
                return cam;
            }
        }
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if ((cam.cullingMask & mask) != 0)
            {
                return cam;
            }
        }
        return null;
    }
}

public static class NGUIMath
{
    /// <summary>
    /// Bounds of the enabled widgets under trans, in trans's local space.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        foreach (UIWidget widget in trans.GetComponentsInChildren<UIWidget>())
        {
            if (!widget.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in widget.worldCorners)
            {
                Vector3 p = trans.InverseTransformPoint(corner);
                if (any)
                {
                    bounds.Encapsulate(p);
                }
                else
                {
                    bounds = new Bounds(p, Vector3.zero);
                    any = true;
                }
            }
        }
        return bounds;
    }
}
