/*
 * Reacts to drops into its slot by setting true the animator bools named after the target states
 * of the dropped object's state changes with this object's name.
 */
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Drop;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class FlowerInPotController : InteractiveObjectController
    {
        [SerializeField]
        private Animator _animator;
        
        [SerializeField]
        private SlotDropDetector _slot;
        
        public override void Start()
        {
            base.Start();
            
            // Subscribed in Start, so drops before Start don't animate.
            _slot.OnSlotAcceptCallback += SlotAcceptEventHandler;
        }
        
        private void SlotAcceptEventHandler(SlotDropDetector slotDropDetector, MovableObject movableObject)
        {
            var stateChanges = movableObject.GetStateChangesWith(name);
            foreach (var stateChange in stateChanges)
            {
                _animator.SetBool(stateChange.To, true);
            }
        }
    }
}
