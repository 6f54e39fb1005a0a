/*
 * Forwards both the touch list and the per-frame Update to the touch provider injected as a
 * dependency.
 */
using System.Collections.Generic;
using UnityDI;

namespace DRARITEC.Crafties.UserInput
{
	internal class InputController : IInputController
	{
		[Dependency]
		public ITouchProvider TouchProvider { private get; set; }

		public IEnumerable<Touch> Touches
		{
			get { return TouchProvider.Touches; }
		}

		public void Update()
		{
			TouchProvider.Update();
		}
	}
}
