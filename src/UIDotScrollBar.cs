/*
 * Builds a row of dot clones centred on the object, then moves an active dot along the row to
 * follow a scrolled panel. Initialize must run before UpdateScrollbar, since it sets the bar width
 * and the first dot's position that the move is measured from.
 */
using UnityEngine;

public class UIDotScrollBar : MonoBehaviour
{
    #region Members

    [SerializeField]
    private UICenterOnChild _centerOnChild;
    [SerializeField]
    private UISprite _inactiveDot;
    [SerializeField]
    private UISprite _activeDot;
    [SerializeField]
    private float _distance;

    private float _scrollbarWidth;
    private float _zeroPosition;
    [SerializeField]
    private float _widgetOverlapCorrection = 70;

    private bool _isInitialized;

    #endregion

    #region PublicAccessors

    public bool IsInitialized
    {
        get { return _isInitialized; }
    }

    #endregion

    public void Initialize( int itemCount )
    {
        _scrollbarWidth = 0.0f;
        // A call after the first finds the template hidden; it is shown again so the clones and the width see it.
        _inactiveDot.enabled = true;
        // For 4 items at distance 10 the offset is (2-1)*10+5 = 15, so dots sit at -15, -5, 5, 15;
        // for 3 items it is (2-1)*10 = 10, giving -10, 0, 10.
        _zeroPosition = GetRelativeZeroPosition(itemCount, _distance);

        float itemPos = _zeroPosition;
        for ( int i = 0; i < itemCount; i++ )
        {
            Transform dot = NGUITools.AddChild(gameObject, _inactiveDot.gameObject).transform;
            dot.localPosition = new Vector3(itemPos, 0.0f, 0.0f);
            _scrollbarWidth += _distance;

            itemPos += _distance;
        }

        // The width ends as itemCount times distance plus one dot's width.
        _scrollbarWidth += NGUIMath.CalculateRelativeWidgetBounds(_inactiveDot.transform).size.x;

        _inactiveDot.enabled = false;

        _isInitialized = true;
    }

    public void UpdateScrollbar(float panelWidth, float panelPosition)
    {
        // Skips the move when the corrected panel width is near zero, which would divide by zero
        // below.
        if (Mathf.Approximately(panelWidth + _widgetOverlapCorrection, 0.0f))
            return;

        // Panel position 0 leaves the active dot on the first dot; each corrected panel width
        // scrolled in the negative direction moves it half the bar width to the right.
        _activeDot.transform.localPosition 
            = new Vector3( 
                ( ( _scrollbarWidth / 2.0f ) * -panelPosition / (panelWidth + _widgetOverlapCorrection) + _zeroPosition ), 
                0.0f, 
                0.0f );
    }

    private float GetRelativeZeroPosition( int itemCount, float distance )
    {
        bool evenElements = (itemCount % 2 == 0);
        float offset = (Mathf.CeilToInt(itemCount / 2.0f) - 1) * distance + ((evenElements) ? (distance / 2.0f ) : 0);

        return -offset;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position, 0.05f);
    }
}
