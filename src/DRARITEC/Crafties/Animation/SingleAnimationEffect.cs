/*
 * Effect that plays the SingleActionAnimationController on the same object once and calls a
 * callback when the animator leaves the Action state.
 */
using System;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Animation
{
	public class SingleAnimationEffect : SceneObject, IEffect
	{
		private SingleActionAnimationController _anim;

		public void Start()
		{
			_anim = GetComponent<SingleActionAnimationController>();
			
			if (_anim == null)
			{
				Debug.LogError("На объекте " + gameObject.name + " забыли добавить SingleActionAnimationController");
			}
		}

		public void Play(Action onAnimationEnd)
		{			
			// Without a controller Play does nothing, and the callback is not invoked.
			if (_anim != null)
			{
				Action onEnd = null;
				// onEnd is declared before it is assigned so the lambda can remove itself; this
				// makes the callback fire once per Play.
				onEnd = () =>
				{
					_anim.Handler.RemoveLeaveHandler("Base Layer.Action", onEnd);
					onAnimationEnd();
				};
				_anim.Handler.AddLeaveHandler("Base Layer.Action", onEnd);
				_anim.Play();
			}
		}

	}
}
