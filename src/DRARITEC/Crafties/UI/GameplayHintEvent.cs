/*
 * A row pairing one movable object and one slot with a gameplay hint id.
 */
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;

namespace DRARITEC.Crafties.UI
{
    public class GameplayHintEvent
    {
        public MovableObject MovableObject;
        public SlotDropDetector Slot;
        public string HintId;
    }
}
