/*
 * Three collision phases, enter, exit and stay, numbered zero to two.
 */
#region

#endregion

namespace ParadoxNotion
{
	public enum CollisionTypes
	{
		CollisionEnter,
		CollisionExit,
		CollisionStay
	}
}
