/*
 * One pointer's screen position, movement since last frame, and first-frame flag.
 */
using UnityEngine;

namespace DRARITEC.Crafties.UserInput
{
	public class Touch
	{
		public Vector2 Position { get; set; }

		public Vector2 DeltaPosition { get; set; }

		public bool TouchFirstFrame { get; set; }
	}
}
