/*
 * Rebuilds the touch list on each Update from Unity's touches, adding the left mouse button as one
 * touch only when no finger is down.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Crafties.UserInput
{
	internal class UnityTouchProvider : ITouchProvider
	{
		private readonly List<Touch> _touches = new List<Touch>();
		private Vector2 _lastMousePosition;

		public IEnumerable<Touch> Touches
		{
			get { return _touches; }
		}

		public void Update()
		{
			_touches.Clear();
			foreach (var touch in Input.touches)
			{
				_touches.Add(new Touch
				{
					Position = touch.position,
					DeltaPosition = touch.deltaPosition,
					TouchFirstFrame = touch.phase == TouchPhase.Began
				});
			}

			Vector2 mousePosition = Input.mousePosition;
			if (_touches.Count == 0 && Input.GetMouseButton(0))
			{
				var firstFrame = Input.GetMouseButtonDown(0);
				// On the press frame the delta is zero, as the last mouse position may date from
				// long before.
				_touches.Add(new Touch
				{
					Position = mousePosition,
					DeltaPosition = firstFrame ? Vector2.zero : mousePosition - _lastMousePosition,
					TouchFirstFrame = firstFrame
				});
			}
			_lastMousePosition = mousePosition;
		}
	}
}
