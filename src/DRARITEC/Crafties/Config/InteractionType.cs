/*
 * Two values: None, which is the zero default, and MovableObject.
 */
#region


#endregion

namespace DRARITEC.Crafties.Config
{
	public enum InteractionType
	{
		None,
		MovableObject
	}
}
