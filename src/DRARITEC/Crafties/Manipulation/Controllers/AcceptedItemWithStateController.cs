/*
 * Slot acceptor that lets an object in only when a StatesContainer in its children reports a state
 * other than empty or "Default"; objects without such a container are refused, and the reject and
 * force-accept callbacks do nothing.
 */
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.StatesContainers;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class AcceptedItemWithStateController : InteractiveObjectController, ISlotAcceptor
    {
        const string Default = "Default";

        public SlotAcceptResult OnSlotAccept(MovableObject otherObject, SlotDropDetector slot)
        {
            var statesContainer = otherObject.GetComponentInChildren<StatesContainer>();
            if (statesContainer != null && statesContainer.CurrentState != string.Empty && statesContainer.CurrentState != Default)
            {
                return SlotAcceptResult.Accept;
            }

            return SlotAcceptResult.DontAccept;
        }

        public void OnSlotRejected(MovableObject otherObject, SlotDropDetector slot)
        {
        }

        public void OnForceAccept(MovableObject otherObject, SlotDropDetector slot)
        {
        }
    }
}
