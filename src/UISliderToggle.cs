using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slider used for making 3DTouch-style interface. Supports both ugui and sprite toggling.
/// </summary>

[AddComponentMenu("NGUI/Interaction/SliderToggle")]
public class UISliderToggle : UIWidgetContainer
{
    /// <summary>
    /// Current toggle that's sending notifications (it's not necessarily the one receiving them).
    /// </summary>
    public static UISliderToggle Current;

    /// <summary>
    /// List of all enabled slider toggles.
    /// </summary>
    public static BetterList<UISliderToggle> List = new BetterList<UISliderToggle>();

    /// <summary>
    /// If set to a non-zero value, only one toggle among others with the same group ID can be active at a time.
    /// </summary>
    public int Group;

    /// <summary>
    /// Game object whose fill, alpha or scale reflects the state of the toggle.
    /// </summary>
    [SerializeField]
    private GameObject _foreground;

    /// <summary>
    /// Game object moved along the slider to reflect the state of the toggle.
    /// </summary>
    [SerializeField]
    private GameObject _thumb;

    /// <summary>
    /// Whether the state of the toggle is active.
    /// </summary>
    [SerializeField]
    private bool _isChecked;

    /// <summary>
    /// Game object notified by message when no change delegate is set.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private GameObject _eventReceiver;

    [SerializeField]
    private float _thumbIndent;

    [SerializeField]
    private float _slideSpeed = .05f;
    
    [HideInInspector]
    [SerializeField]
    private string _functionName = "OnSliderChange";

    private BoxCollider _collider;
    private Transform _transform;
    private UIWidget _fgWidget;
    private UISprite _fgFilled;
    private bool _initDone;
    private bool _isDragging = false;
    private bool _startDragValue = false;

    private Vector2 _size = Vector2.zero;
    private Vector2 _center = Vector3.zero;
    private float _rawValue;

    public List<EventDelegate> OnChange = new List<EventDelegate>();

    /// <summary>
    /// Width taken off the foreground size when computing the slider length.
    /// </summary>
    public float ThumbIndent
    {
        get { return _thumbIndent; }
        set { _thumbIndent = value; }
    }

    public GameObject Foreground
    {
        get { return _foreground; }
        set { _foreground = value; }
    }

    public GameObject Thumb
    {
        get { return _thumb; }
        set { _thumb = value; }
    }

    public float SlideSpeed
    {
        get { return _slideSpeed;  }
        set { _slideSpeed = value;  }
    }
    
    /// <summary>
    /// Whether the toggle is checked.
    /// </summary>
    public bool Value
    {
        get
        {
            return _isChecked;
        }
        set
        {
            if ( Value != value )
            {
                // Set is called without force, so a change made through Value is animated and
                // sends no notification.
                float input = value? 1.0f : 0.0f;
                Set(input);
            }
        }
    }

    private void Init()
    {
        // Marked first so that a Set made during initialisation does not run Init again.
        _initDone = true;

        if ( _foreground != null )
        {
            _fgWidget = _foreground.GetComponent<UIWidget>();
            _fgFilled = _fgWidget != null ? _fgWidget as UISprite : null;
            
            // Size is measured only while it is still zero. The foreground centre is also derived
            // only on that first measurement.
            if ( _size == Vector2.zero )
            {
                _size = ( _fgWidget != null ) ? new Vector2(_fgWidget.width, _fgWidget.height) : (Vector2)_foreground.transform.localScale;
                // The thumb indent is taken off the length the thumb can travel.
                _size.x -= ThumbIndent;

                if (_center == Vector2.zero)
                {
                    if (_fgWidget != null)
                    {
                        Vector3[] corners = _fgWidget.localCorners;
                        // Midpoint of the bottom-left and top-right corners.
                        _center = Vector3.Lerp(corners[0], corners[2], 0.5f);
                    }
                    else
                    {
                        _center = _foreground.transform.localPosition + _foreground.transform.localScale * 0.5f;
                    }
                }
            }
        }
        else if (_collider != null)
        {
            if (_size == Vector2.zero)
            {
                _size = _collider.size;
            }

            if (_center == Vector2.zero)
            {
                _center = _collider.center;
            }
        }
        else
        {
            Debug.LogWarning("UISliderToggle expected to find a _foreground object or a box collider to work with", this);
        }
    }

    void Awake()
    {
        _transform = transform;
        // Ends up null when the collider is not a BoxCollider, and dragging then does nothing.
        _collider = GetComponent<Collider>() as BoxCollider;
    }

    /// <summary>
    /// Initialize and apply the current state immediately, with no animation involved.
    /// </summary>
    void Start ()
    {
        Init();

        // If the toggle has been assigned a callback, the message-based notification is not used
        if ( EventDelegate.IsValid( OnChange ) )
        {
            _eventReceiver = null;
            _functionName = null;
        }

        _rawValue = Value ? 1.0f : 0f;
        // Force applies the stored state at once, with no tween and no notification.
        Set( _rawValue, true );
    }

    /// <summary>
    /// Only enabled toggles are in the list, so only they take part in group exclusion.
    /// </summary>
    void OnEnable() { List.Add( this ); }
    void OnDisable() { List.Remove( this ); }

    /// <summary>
    /// Send out notifications.
    /// </summary>

    void NotifyListeners ()
    {
        // Current is non-null only while listeners are running.
        Current = this;

        if (EventDelegate.IsValid(OnChange))
        {
            EventDelegate.Execute(OnChange);
        }
        else if ( _eventReceiver != null && !string.IsNullOrEmpty(_functionName ) )
        {
            _eventReceiver.SendMessage(_functionName, SendMessageOptions.DontRequireReceiver);
        }
        Current = null;
    }

    void OnPress(bool pressed)
    {
        if (enabled && _isDragging && (UICamera.currentTouchID != -100) && !pressed )
        {
            // On release after a drag, the toggle snaps to the nearer end. Listeners hear about it
            // only when the final state differs from the state at the start of the drag.
            if ( _rawValue >= 0.5f )
            {
                Set( 1.0f );
                if (!_startDragValue)
                {
                    NotifyListeners();
                }
            }
            else
            {
                Set( 0.0f );
                if (_startDragValue)
                {
                    NotifyListeners();
                }
            }

            _isDragging = false;
        }
    }

    void OnDrag(Vector2 delta)
    {
        if ( enabled )
        {
            if (!_isDragging)
            {
                _isDragging = true;
                // The state is recorded once per drag, on its first move.
                _startDragValue = Value;
            }
            UpdateDrag();
        }
    }

    void OnClick ()
    {
        if (enabled)
        {
            // A click always flips the state and always notifies.
            Set( Value ? 0f : 1f );
            NotifyListeners();
        }
    }

    void UpdateDrag()
    {
        if ( _collider == null
           || UICamera.currentCamera == null
           || UICamera.currentTouch == null )
            return;
        
        // Stops the drag from also being delivered as a click.
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
        // The touch ray is projected onto the toggle's own plane so it can be converted into local
        // coordinates.
        Plane plane = new Plane( _transform.rotation * Vector3.back, _transform.position );

        float dist;

        if (!plane.Raycast(ray, out dist))
            return;

        // Start by caluculating half of the slider size in the right direction
        Vector3 centerPos = _transform.localPosition + (Vector3)(_center - _size * 0.5f);
        
        // Figure out the distance to the slider's center position
        Vector3 buttonCenter = _transform.localPosition - centerPos;
        
        // Adjust the click position by the distance to the center
        Vector3 localPos = _transform.InverseTransformPoint( ray.GetPoint( dist ) );
        Vector3 localPosAdjust = localPos + buttonCenter;
        
        // Update the slider's value
        Set( localPosAdjust.x / _size.x, true );
    }

    void Set( float input, bool force = false )
    {
        if ( !_initDone ) { Init(); }

        float fixedInput = Mathf.Clamp01(input);
        // Values below 0.001 snap to exactly 0 so the unchecked state can be reached.
        if (fixedInput < 0.001f) { fixedInput = 0f; }

        _rawValue = fixedInput;
        // The checked state changes only at exactly 0 or 1; values in between only move the
        // visuals.
        if ( _rawValue == 1.0f || _rawValue == 0f)
        {
            _isChecked = _rawValue == 1.0f;

            // Checking a grouped toggle unchecks the others in the group. They are set to 0
            // without notification, and this does not recurse because their Value is false.
            if ( Group != 0 && Value )
            {
                for (int i = 0, imax = List.size; i < imax; ++i )
                {
                    UISliderToggle t = List[i];

                    if (t != this && t.Group == Group)
                    {
                        t.Set( 0.0f );
                    }
                }
            }
        }

        float val = _rawValue;
        Vector3 scale = _size;
        // For the scale path, only x is scaled by the value.
        scale.x *= val;

        // Visual priority: filled sprite fill first, then widget alpha, then transform scale.
        if ( _fgFilled != null && _fgFilled.type == UIBasicSprite.Type.Filled )
        {
            if (force)
            {
                TweenFillAmount.Begin(_foreground, 0f, val);
            }
            else
            {
                TweenFillAmount.Begin(_foreground, _slideSpeed, val);
            }
        }
        else if ( _fgWidget != null )
        {
            if (force)
            {
                _fgWidget.alpha = val;
            }
            else
            {
                TweenAlpha.Begin(_foreground, _slideSpeed, val);
            }
        }
        else if ( _foreground != null )
        {
            if (force)
            {
                _foreground.transform.localScale = scale;
            }
            else
            {
                TweenScale.Begin(_foreground, _slideSpeed, scale);
            }
        }

        if ( _thumb != null )
        {
            Vector3 pos = _thumb.transform.localPosition;
            // The thumb runs from -size.x/2 to +size.x/2. With size.x = 100 and value 0.25, it
            // sits at -25.
            pos.x = scale.x - (_size.x / 2f);

            if (force)
            {
                _thumb.transform.localPosition = pos;
            }
            else
            {
                TweenPosition.Begin(_thumb, _slideSpeed, pos);
            }
        }
    }

    /// <summary>
    /// Toggle the state of twe toogle without notification.
    /// </summary>

    public void Switch(bool state, bool skipTweens)
    {
        // Setting the state this way never notifies listeners. skipTweens applies the change
        // instantly.
        if(Value != state )
        {
            Set( state? 1f: 0f, skipTweens);
        }
    }
}
