/*
 * Bit flags; CanBeClear is 1 << 1, value 2, and is tested by mask.
 */
#region

using System;

#endregion

namespace DRARITEC.Crafties.Config
{
	[Flags]
	public enum StatesContainerType
	{
		__unused = 1 << 0,
		CanBeClear = 1 << 1,
	}
}
