/*
 * Shrinks a foreground object to empty over _timer seconds, through fill amount for a filled
 * sprite or horizontal scale otherwise, and runs the onChange delegates once when it reaches
 * empty. Start begins the countdown when _startOnInitialization is set; otherwise StartCountdown
 * must be called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Countdown bar that empties its foreground over a set time and notifies listeners once it is empty.
/// </summary>
public class UISliderCountdown : UIWidgetContainer
{
    [SerializeField]
    private GameObject _fg;
    [SerializeField]
    private float _timer;
    [SerializeField]
    private bool _startOnInitialization;
    [SerializeField]
    private List<EventDelegate> onChange = new List<EventDelegate>();

    private UIWidget _fgWidget;
    private UISprite _fgSprite;

    private bool _notFired = true;

    void Awake()
    {
        _fgWidget = _fg.GetComponent<UIWidget>();
        _fgSprite = _fgWidget as UISprite;
    }

    void Start()
    {
        if (_startOnInitialization)
        {
            StartCountdown();
        }
    }

    public void StartCountdown()
    {
        if ( _fgSprite != null && _fgSprite.type == UIBasicSprite.Type.Filled )
        {
            TweenFillAmount.Begin(_fg, _timer, 0);
        }
        else
        {
            // The two-argument Vector3 constructor sets z to 0, so the tween also flattens z.
            Vector3 size = new Vector3(0f, _fg.transform.localScale.y );
            TweenScale.Begin( _fg, _timer, size );
        }
    }

    void Update()
    {
        // Either an empty fill or a zero horizontal scale counts as finished, checked every frame.
        if ( ( _fgSprite != null && _fgSprite.fillAmount == 0 ) || _fg.transform.localScale.x == 0)
        {
            if (_notFired)
            {
                // The flag is cleared before running the delegates and never set back, so a later
                // countdown sends no second notification.
                _notFired = false;
                if (EventDelegate.IsValid(onChange))
                {
                    EventDelegate.Execute(onChange);
                }
            }
        }
    }
}
