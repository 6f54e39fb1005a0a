/*
 * Three trigger phases, enter, exit and stay, numbered zero to two.
 */
#region

#endregion

namespace ParadoxNotion
{
	public enum TriggerTypes
	{
		TriggerEnter,
		TriggerExit,
		TriggerStay
	}
}
