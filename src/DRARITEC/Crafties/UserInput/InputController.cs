using System.Collections.Generic;
using System.Linq;
using UnityDI;

namespace DRARITEC.Crafties.UserInput
{
	internal class InputController : IInputController
	{
		private List<Touch> _touches = new List<Touch>();

		[Dependency]
		public ITouchProvider TouchProvider { private get; set; }

		public IEnumerable<Touch> Touches
		{
			get { return _touches; }
		}

		public void Update()
		{
			TouchProvider.Update();
			_touches = TouchProvider.Touches.ToList();
		}
	}
}
