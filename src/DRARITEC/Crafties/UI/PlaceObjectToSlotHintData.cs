/*
 * Random hint completed when a slot under the STATIC root, whose name contains SlotNamePattern,
 * accepts an object whose name contains ObjectName. Setting Owner rebuilds the slot list and its
 * Accepted subscriptions. Hints whose id contains "Seed" may be shown only while some heap is dug.
 */
using System.Linq;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Controllers;
using System.Collections.Generic;

namespace DRARITEC.Crafties.UI
{
    public class PlaceObjectToSlotHintData : RandomHintData
    {
        public string ObjectName;
        public string SlotNamePattern;
        private List<SlotDropDetector> _slots = new List<SlotDropDetector>();
        
        public PlaceObjectToSlotHintData()
        {
        }

        public PlaceObjectToSlotHintData(RandomHintData hintData) : base(hintData)
        {
        }

        public override CharacterMovableObject Owner
        {
            get
            {
                return base.Owner;
            }

            // Unsubscribes the previous slots before searching again, so repeated assignments
            // never double-subscribe. Nothing is wired while StaticRoot is still null, before
            // HintManager has loaded hints.
            set
            {
                base.Owner = value;

                if (HintManager.StaticRoot == null)
                {
                    return;
                }

                foreach (SlotDropDetector slot in _slots)
                {
                    slot.Accepted -= DropDetectorOnAccepted;
                }

                var slots = HintManager.StaticRoot.GetComponentsInChildren<SlotDropDetector>();
                _slots = slots.Where(s => s.name.Contains(SlotNamePattern)).ToList();

                foreach (SlotDropDetector slot in _slots)
                {
                    slot.Accepted += DropDetectorOnAccepted;
                }
            }
        }

        private void DropDetectorOnAccepted(InteractiveDropObject owner, MovableObject acceptedObject)
        {
            // Substring match: an ObjectName of "Seed" accepts an object named "SeedCarrot". After
            // a match every slot is unsubscribed, so OnSatisfied fires once until Owner is set
            // again.
            if (acceptedObject.name.Contains(ObjectName))
            {
                foreach (SlotDropDetector slot in _slots)
                {
                    slot.Accepted -= DropDetectorOnAccepted;
                }

                OnSatisfied();
            }
        }

        public override bool CanBeShown
        {
            get
            {
                // For these ids, at least one heap under STATIC must be in the Digged state before
                // the base rules are even consulted.
                if (Id.Contains("Seed"))
                {
                    bool digged = false;

                    var heaps =
                        HintManager.StaticRoot.GetComponentsInChildren<HeapController>();

                    foreach (HeapController heap in heaps)
                    {
                        if (heap.HeapState == HeapState.Digged)
                        {
                            digged = true;
                            break;
                        }
                    }

                    if (!digged)
                    {
                        return false;
                    }
                }

                return base.CanBeShown;
            }
        }
    }
}
