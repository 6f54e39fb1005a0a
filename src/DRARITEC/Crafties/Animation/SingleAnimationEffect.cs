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
			if (_anim != null)
			{
				_anim.Handler.AddLeaveHandler("Base Layer.Action", onAnimationEnd);
				_anim.Play();
			}
		}

	}
}
