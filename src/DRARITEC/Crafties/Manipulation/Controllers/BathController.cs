/*
 * Turns on a slot's FloatingSlotAnimator when an object that floats in water is placed or forced
 * into any child slot of the bath, and turns it off when the object leaves.
 */
using DRARITEC.Crafties.Manipulation.Drop;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class BathController : StaticObject
    {
        private SlotDropDetector[] _slots;
        public override void Awake()
        {
            base.Awake();
            _slots = GetComponentsInChildren<SlotDropDetector>();
            foreach (var slot in _slots)
            {
                slot.OnSlotAcceptCallback += OnObjectInSlot;
                slot.OnForceAccepted += OnObjectInSlot;
                slot.OnSlotRejectedCallback += OnObjectOutSlot;
            }
        }

        private void OnObjectInSlot(SlotDropDetector slot, MovableObject mo)
        {
            if (mo.FloatMethod.IsFloatInWater())
            {
                // Every slot is expected to carry a FloatingSlotAnimator; objects that don't float
                // leave it unchanged.
                slot.GetComponent<FloatingSlotAnimator>().enabled = true;
            }
        }
        
        private void OnObjectOutSlot(SlotDropDetector slot, MovableObject mo)
        {
            slot.GetComponent<FloatingSlotAnimator>().enabled = false;
        }
    }
}
