// Stands in for NGUI: UICamera, which raycasts the engine's touches and mouse through the UI cameras and sends the touch events.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame the first UI camera routes every touch. A touch goes to the collider it hits through the
/// UI cameras (the highest widget depth, then the nearest), or to fallThrough when it hits none. The
/// pressed object gets OnPress(true), OnDragStart and OnDrag(delta) once the touch has moved past the
/// drag threshold, then OnDragEnd and OnPress(false); OnClick follows when the touch ends on it without
/// a drag, and OnDrop(pressed) goes to the object under a dragged touch when it ends.
/// </summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
    }

    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 totalDelta;
        public GameObject pressed;
        public Camera pressedCam;
        public bool dragStarted;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    public static readonly List<UICamera> list = new List<UICamera>();

    public static GameObject fallThrough;
    public static GameObject hoveredObject;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static Camera currentCamera;
    public static Vector2 lastTouchPosition;

    public float touchDragThreshold = 40f;

    private static readonly Dictionary<int, MouseOrTouch> Touches = new Dictionary<int, MouseOrTouch>();

    private Camera _camera;

    void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    void OnEnable()
    {
        list.Add(this);
        list.Sort((a, b) => b._camera.depth.CompareTo(a._camera.depth));
    }

    void OnDisable()
    {
        list.Remove(this);
        if (list.Count == 0)
        {
            Touches.Clear();
        }
    }

    /// <summary>
    /// The number of touches that are pressing something.
    /// </summary>
    public static int CountInputSources()
    {
        int count = 0;
        foreach (MouseOrTouch touch in Touches.Values)
        {
            if (touch.pressed != null)
            {
                ++count;
            }
        }
        return count;
    }

    void Update()
    {
        if (list[0] != this)
        {
            return;
        }
        Touch[] touches = Input.touches;
        foreach (Touch touch in touches)
        {
            Process(touch.fingerId, touch.position, touch.phase);
        }
        // With no finger down, the left mouse button is touch -1, as NGUI's mouse support has it.
        if (touches.Length == 0 && (Input.GetMouseButton(0) || Touches.ContainsKey(-1)))
        {
            TouchPhase phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began : Input.GetMouseButton(0) ? TouchPhase.Moved : TouchPhase.Ended;
            Process(-1, Input.mousePosition, phase);
        }
        currentTouch = null;
        currentTouchID = -100;
    }

    private void Process(int id, Vector2 position, TouchPhase phase)
    {
        MouseOrTouch t;
        if (phase == TouchPhase.Began || !Touches.TryGetValue(id, out t))
        {
            t = new MouseOrTouch { pos = position };
            Touches[id] = t;
        }
        currentTouch = t;
        currentTouchID = id;
        Vector2 delta = position - t.pos;
        t.pos = position;
        lastTouchPosition = t.pos;
        GameObject hit = Raycast(t.pos);
        hoveredObject = hit != null ? hit : fallThrough;

        if (phase == TouchPhase.Began)
        {
            t.pressed = hoveredObject;
            t.pressedCam = currentCamera;
            Notify(t.pressed, "OnPress", true);
        }
        else if (t.pressed != null && delta != Vector2.zero)
        {
            currentCamera = t.pressedCam;
            t.totalDelta += delta;
            if (!t.dragStarted && t.totalDelta.magnitude > touchDragThreshold)
            {
                // The drag reports the whole way moved so far.
                t.dragStarted = true;
                delta = t.totalDelta;
                Notify(t.pressed, "OnDragStart", null);
            }
            if (t.dragStarted)
            {
                Notify(t.pressed, "OnDrag", delta);
            }
        }

        if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
        {
            Touches.Remove(id);
            if (t.pressed != null)
            {
                currentCamera = t.pressedCam;
                if (t.dragStarted)
                {
                    Notify(t.pressed, "OnDragEnd", null);
                }
                Notify(t.pressed, "OnPress", false);
                if (!t.dragStarted && t.clickNotification != ClickNotification.None && hoveredObject == t.pressed)
                {
                    Notify(t.pressed, "OnClick", null);
                }
                else if (t.dragStarted)
                {
                    Notify(hoveredObject, "OnDrop", t.pressed);
                }
            }
        }
    }

    /// <summary>
    /// The object hit through the first UI camera that hits one, or null; currentCamera becomes that camera.
    /// </summary>
    private static GameObject Raycast(Vector2 pos)
    {
        foreach (UICamera uiCamera in list)
        {
            currentCamera = uiCamera._camera;
            GameObject best = null;
            int bestDepth = 0;
            float bestDistance = 0f;
            foreach (RaycastHit hit in Physics.RaycastAll(currentCamera.ScreenPointToRay(pos), float.PositiveInfinity, currentCamera.cullingMask))
            {
                UIWidget widget = hit.collider.GetComponent<UIWidget>();
                int depth = widget != null ? widget.depth : 0;
                if (best == null || depth > bestDepth || (depth == bestDepth && hit.distance < bestDistance))
                {
                    best = hit.collider.gameObject;
                    bestDepth = depth;
                    bestDistance = hit.distance;
                }
            }
            if (best != null)
            {
                return best;
            }
        }
        currentCamera = list[0]._camera;
        return null;
    }

    private static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
