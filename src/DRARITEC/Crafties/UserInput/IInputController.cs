#region

using System.Collections.Generic;
using DRARITEC.Generic;

#endregion

namespace DRARITEC.Crafties.UserInput
{
	/// <summary>
	/// Touch resolves through DRARITEC.Generic, because UnityEngine is not imported here.
	/// </summary>
	public interface IInputController
	{
		IEnumerable<Touch> Touches { get; }

		void Update();
	}
}
