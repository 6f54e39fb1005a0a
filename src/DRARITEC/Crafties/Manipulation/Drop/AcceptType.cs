/*
 * Five ways a drop may be accepted, with AcceptByPoint as the zero default.
 */
#region

#endregion

namespace DRARITEC.Crafties.Manipulation.Drop
{
	public enum AcceptType
	{
		AcceptByPoint,
		AcceptByCollider,
		DragAboveAccept,
		ReturnToSlot,
		CodeAccept
	}
}
