/*
 * Three pointer events, enter, exit and over, numbered zero to two.
 */
#region

#endregion

namespace ParadoxNotion
{
	public enum MouseInteractionTypes
	{
		MouseEnter,
		MouseExit,
		MouseOver
	}
}
