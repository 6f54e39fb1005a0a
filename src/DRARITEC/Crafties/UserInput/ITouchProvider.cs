/*
 * Supplies a sequence of Touch values alongside a parameterless Update.
 */
namespace DRARITEC.Crafties.UserInput
{
	using System.Collections.Generic;

	internal interface ITouchProvider
	{
		IEnumerable<Touch> Touches { get; }

		void Update();
	}
}
