/*
 * Forwards the left and right scroll button clicks to the center-on-child component, which
 * recenters the grid on the neighbouring child on that side.
 */
using UnityEngine;

namespace CharEditor
{
public class ButtonScrollView : MonoBehaviour
{
	public UICenterOnChild _scrollViewGrid;
	public UIScrollView _scrollView;

    public void ScrollToLeftClick()
    {
		_scrollViewGrid.CenterOnNearby(UICenterOnChild.Side.Left);
    }

    public void ScrollToRightClick()
    {
		_scrollViewGrid.CenterOnNearby(UICenterOnChild.Side.Right);
    }
}
}
