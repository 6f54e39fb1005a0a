// Stands in for NGUI: EventDelegate lists and UIEventListener, which hands an object's events to delegates.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    public bool isValid
    {
        get { return _callback != null; }
    }

    public void Execute()
    {
        if (_callback != null)
        {
            _callback();
        }
    }

    /// <summary>
    /// Keeps every delegate after running it, whereas NGUI's version also removes delegates marked
    /// one-shot, which this class lacks.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // By index: a callback may add to the list.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null)
            {
                list[i].Execute();
            }
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        return list != null && list.Exists(d => d != null && d.isValid);
    }

    /// <summary>
    /// Adds the callback unless the list holds it already.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate existing = list.Find(d => d != null && d._callback == callback);
        if (existing != null)
        {
            return existing;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}

/// <summary>
/// Forwards only press and drop, whereas NGUI's listener also offers onClick, onHover, onDrag and
/// more.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public BoolDelegate onPress;
    public ObjectDelegate onDrop;

    void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    void OnDrop(GameObject go)
    {
        if (onDrop != null)
        {
            onDrop(gameObject, go);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
