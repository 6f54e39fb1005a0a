/*
 * Shows and hides a popup and starts or finishes its animation.
 */
#region


#endregion

namespace DRARITEC.Crafties.UI
{
	public interface IPopup
	{
		void Show();
		void Hide();
		void StartAnimation();
		void FinishAnimation();
	}
}
