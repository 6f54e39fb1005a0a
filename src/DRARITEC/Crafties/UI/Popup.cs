using UnityDI.SceneObjectBinding;

namespace DRARITEC.Crafties.UI
{
	/// <summary>
	/// A popup is shown by activating its object and hidden by deactivating it.
	/// StartAnimation and FinishAnimation play its tweens forward and back.
	/// </summary>
	public class Popup : SceneObject, IPopup
	{
		public virtual void Show()
		{
			gameObject.SetActive(true);
		}

		public virtual void Hide()
		{
			gameObject.SetActive(false);
		}

		public virtual void StartAnimation()
		{
			foreach (var tweener in GetComponentsInChildren<UITweener>())
			{
				tweener.PlayForward();
			}
		}

		public virtual void FinishAnimation()
		{
			foreach (var tweener in GetComponentsInChildren<UITweener>())
			{
				tweener.PlayReverse();
			}
		}
	}
}
