/*
 * Three rotation states: None as the zero default, then OnLeft and OnRight.
 */
#region


#endregion

namespace DRARITEC.Crafties.Config
{
	public enum RotateState
	{
		None,
		OnLeft,
		OnRight
	}
}
