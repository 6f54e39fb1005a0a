/*
 * Sums horizontal drag while pressed and, on release, asks UICenterOnChild to centre the
 * neighbouring child when the total exceeds 40 units either way; shorter moves are treated as
 * clicks and do nothing.
 */
using UnityEngine;

public class UIScrollOnSwipe : MonoBehaviour
{
    #region Members

    private const float ClickThreshold = 40.0f;
    private float _distance = 0.0f;
    private bool _isPressed = false;

    [SerializeField]
    private UICenterOnChild _centerOnChild;
    
    #endregion

    #region PublicAccessors

    public UICenterOnChild CenterOnChild
    {
        get { return _centerOnChild; }
        set { _centerOnChild = value; }
    }

    #endregion

    #region OtherMethods

    public void OnDrag(Vector2 delta)
    {
        if (_isPressed)
        {
            _distance += delta.x;
        }
    }

    public void OnPress(bool pressed)
    {
        Debug.Log("pressed " + pressed + " dist " + _distance);

        _isPressed = pressed;

        if (!pressed)
        {
            if (Mathf.Abs(_distance) > ClickThreshold)
            {
                // A positive total, a drag to the right, centres the child on the left side.
                _centerOnChild.CenterOnNearby((_distance > 0) ? UICenterOnChild.Side.Left : UICenterOnChild.Side.Right);
            }
        }

        // Resetting on both press and release starts every swipe from zero.
        _distance = 0.0f;
    }

    #endregion
}
