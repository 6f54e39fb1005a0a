/*
 * Callbacks from a SlotDropDetector about an incoming object: decide whether to accept it, hear
 * that it was rejected, or handle a forced acceptance.
 */
using DRARITEC.Crafties.Manipulation.Controllers;

namespace DRARITEC.Crafties.Manipulation.Drop
{
	public interface ISlotAcceptor
	{
		SlotAcceptResult OnSlotAccept(MovableObject otherObject, SlotDropDetector slot);
		void OnSlotRejected(MovableObject otherObject, SlotDropDetector slot);
		void OnForceAccept(MovableObject otherObject, SlotDropDetector slot);
	}
}
