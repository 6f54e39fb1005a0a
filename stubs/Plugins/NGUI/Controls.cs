// Stands in for NGUI: the controls (button, toggle, progress bar and slider, popup list, scroll view, grid, centring, drag and drop).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;
    public Color disabledColor = Color.white;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void AddListener(Action action)
    {
        EventDelegate.Add(onClick, new EventDelegate.Callback(action));
    }

    void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

/// <summary>
/// A tap flips the value; the active sprite fades in when it is on and out when it is off.
/// </summary>
public class UIToggle : UIWidgetContainer
{
    public UIWidget activeSprite;

    private bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (_value != value)
            {
                _value = value;
                if (activeSprite != null)
                {
                    TweenAlpha.Begin(activeSprite.gameObject, 0.15f, value ? 1f : 0f);
                }
            }
        }
    }

    void Start()
    {
        if (activeSprite != null)
        {
            activeSprite.alpha = _value ? 1f : 0f;
        }
    }

    void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float _value = 1f;

    /// <summary>
    /// Kept within 0..1; a change notifies onChange, with current set to this bar.
    /// </summary>
    public float value
    {
        get { return _value; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (_value != val)
            {
                _value = val;
                if (current == null && EventDelegate.IsValid(onChange))
                {
                    current = this;
                    EventDelegate.Execute(onChange);
                    current = null;
                }
            }
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string _value;

    /// <summary>
    /// The selected item; choosing one notifies onChange, with current set to this list.
    /// </summary>
    public string value
    {
        get { return _value; }
        set
        {
            if (_value != value)
            {
                _value = value;
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}

/// <summary>
/// The content under it moves as a whole; its view centre stays where the scroll view started.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    private Vector3 _startPosition;

    void Awake()
    {
        _startPosition = transform.localPosition;
    }

    internal Vector3 viewCenter
    {
        get { return transform.parent != null ? transform.parent.TransformPoint(_startPosition) : _startPosition; }
    }

    public void ResetPosition()
    {
        transform.localPosition = _startPosition;
    }

    /// <summary>
    /// Moves the content back so that the view centre lies within the content's widgets.
    /// </summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        Vector3 center = transform.InverseTransformPoint(viewCenter);
        Vector3 inside = bounds.ClosestPoint(center);
        if (inside == center)
        {
            return false;
        }
        transform.position += transform.TransformPoint(center) - transform.TransformPoint(inside);
        return true;
    }
}

public class UIGrid : UIWidgetContainer
{
    public enum Sorting
    {
        None,
        Alphabetic,
    }

    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;

    /// <summary>
    /// The active children, in hierarchy order or by name.
    /// </summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        return list;
    }

    /// <summary>
    /// Lays the children out in one row, cellWidth apart.
    /// </summary>
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; ++i)
        {
            list[i].localPosition = new Vector3(cellWidth * i, 0f, list[i].localPosition.z);
        }
    }
}

/// <summary>
/// Pages the scroll view above it between its children.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public enum Side
    {
        Left,
        Right,
    }

    /// <summary>
    /// Moves the scroll view so that the nearest child on that side of the centred one sits at the view centre.
    /// </summary>
    public void CenterOnNearby(Side side)
    {
        UIScrollView view = GetComponentInParent<UIScrollView>();
        Vector3 center = view.viewCenter;
        Transform current = null;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf && (current == null || Distance(child, center) < Distance(current, center)))
            {
                current = child;
            }
        }
        if (current == null)
        {
            return;
        }
        Transform target = null;
        foreach (Transform child in transform)
        {
            float dx = child.position.x - current.position.x;
            if (child.gameObject.activeSelf && (side == Side.Right ? dx > 0f : dx < 0f)
                && (target == null || Mathf.Abs(dx) < Mathf.Abs(target.position.x - current.position.x)))
            {
                target = child;
            }
        }
        if (target != null)
        {
            Vector3 offset = center - target.position;
            view.transform.position += new Vector3(offset.x, offset.y, 0f);
        }
    }

    private static float Distance(Transform child, Vector3 center)
    {
        return Vector2.Distance(child.position, center);
    }
}

/// <summary>
/// Dragged by the touch that pressed it; on release it goes back into its grid.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    public bool interactable = true;

    [NonSerialized] protected UICamera.MouseOrTouch mTouch;

    private bool _dragging;
    private Collider _collider;

    protected virtual void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (interactable)
            {
                mTouch = UICamera.currentTouch;
            }
        }
        else if (mTouch == UICamera.currentTouch)
        {
            mTouch = null;
        }
    }

    protected virtual void OnDragStart()
    {
        if (interactable && mTouch != null && mTouch == UICamera.currentTouch)
        {
            StartDragging();
        }
    }

    protected virtual void StartDragging()
    {
        if (!_dragging)
        {
            _dragging = true;
            OnDragDropStart();
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (_dragging && mTouch == UICamera.currentTouch)
        {
            OnDragDropMove(delta);
        }
    }

    protected virtual void OnDragEnd()
    {
        if (_dragging && mTouch == UICamera.currentTouch)
        {
            _dragging = false;
            OnDragDropRelease(UICamera.hoveredObject);
        }
    }

    /// <summary>
    /// The item stops catching touches while it is dragged, so the touch finds what lies under it.
    /// </summary>
    protected virtual void OnDragDropStart()
    {
        _collider = GetComponent<Collider>();
        if (_collider != null)
        {
            _collider.enabled = false;
        }
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        transform.localPosition += (Vector3)delta;
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (_collider != null)
        {
            _collider.enabled = true;
        }
        UIGrid grid = GetComponentInParent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }
}
