/*
 * Three play directions: Forward as the default, then Backward and Toggle.
 */
#region

#endregion

namespace ParadoxNotion
{
	public enum PlayDirections
	{
		Forward,
		Backward,
		Toggle
	}
}
