/*
 * Drives hand animation flags from two drag detectors and two hand slots. Dragging an acceptable
 * object over a hand raises that hand, and dragging away lowers it unless the slot already holds
 * something. When a drag ends, both raised flags are reset to match what each slot holds. Slot
 * accept and reject events set the held-item flags and record each hand's occupancy in State,
 * which ManualStart reapplies later. Init subscribes the handlers only once, and UpdateSlots stops
 * both hands from accepting items while the character lies down.
 */
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using UnityEngine;
using SlotDropDetector = DRARITEC.Crafties.Manipulation.Drop.SlotDropDetector;

namespace DRARITEC.Crafties.Animation
{
    [RequireComponent(typeof (MovableObject))]
    public class CharacterAnimationController : HandLessCharAnimationController
    {
        [SerializeField]
        private DragDetector _leftHandDragDetector;
        [SerializeField]
        private DragDetector _rightHandDragDetector;

        [SerializeField]
        private SlotDropDetector _leftHand;
        [SerializeField]
        private SlotDropDetector _rightHand;

        private bool _handsSubscribed;

        /// <summary>
        /// A slot other than the two hands changes nothing. An item whose HandState is not AnyHand
        /// sets TwoHandedItem instead of the per-hand item flag, while the hand-up flag and the
        /// State entry are set in both cases.
        /// </summary>
        private void TrySetItemInHand(SlotDropDetector slot, bool itemInHand)
        {
            if (slot == _leftHand) {
                Handler["LeftHandUp"] = itemInHand;
                if (slot.AttachedMovableObject.HandState != Config.HandState.AnyHand) {
                    Handler["TwoHandedItem"] = itemInHand;
                } else {
                    Handler["ItemInLeftHand"] = itemInHand;
                }
                State["ItemInLeftHand"] = itemInHand;
            } else if (slot == _rightHand) {
                Handler["RightHandUp"] = itemInHand;
                if (slot.AttachedMovableObject.HandState != Config.HandState.AnyHand) {
                    Handler["TwoHandedItem"] = itemInHand;
                } else {
                    Handler["ItemInRightHand"] = itemInHand;
                }
                State["ItemInRightHand"] = itemInHand;
            }
        }

        private void OnDragOverLeftHand(MovableObject obj)
        {
            if (_leftHand.CanAccept(obj)) {
                Handler["LeftHandUp"] = true;
            }
            // The drag-end handler is added even when the hand cannot accept the object, so the
            // raised flags are recomputed after any drag that passes over this hand.
            obj.OnDragFinishedCallback += OnMobjectDragFinished;
        }

        private void OnDragAwayLeftHand(MovableObject obj)
        {
            // A hand that already holds something stays raised, and the drag-end handler stays
            // subscribed.
            if (_leftHand.AttachedMovableObject != null) {
                return;
            }
            Handler["LeftHandUp"] = false;
            obj.OnDragFinishedCallback -= OnMobjectDragFinished;
        }

        private void OnDragOverRightHand(MovableObject obj)
        {
            if (_rightHand.CanAccept(obj)) {
                Handler["RightHandUp"] = true;
            }
            obj.OnDragFinishedCallback += OnMobjectDragFinished;
        }

        private void OnDragAwayRightHand(MovableObject obj)
        {
            if (_rightHand.AttachedMovableObject != null) {
                return;
            }
            Handler["RightHandUp"] = false;
            obj.OnDragFinishedCallback -= OnMobjectDragFinished;
        }

        private void OnMobjectDragFinished(MovableObject obj, DropInfo dropInfo)
        {
            // Unsubscribes first so each drag end is handled once. The flags then follow slot
            // occupancy: with the right slot full and the left slot empty, RightHandUp becomes
            // true and LeftHandUp becomes false.
            obj.OnDragFinishedCallback -= OnMobjectDragFinished;
            Handler["RightHandUp"] = _rightHand.AttachedMovableObject != null;
            Handler["LeftHandUp"] = _leftHand.AttachedMovableObject != null;
        }

        protected override void Init()
        {
            base.Init();

            // The hands keep their subscriptions through a Reinitialize.
            if (_handsSubscribed) {
                return;
            }
            _handsSubscribed = true;

            // Either drag detector may be left unset, and that hand then simply never rises on
            // hover.
            if (_leftHandDragDetector != null) {
                _leftHandDragDetector.DragOverEvent += OnDragOverLeftHand;
                _leftHandDragDetector.DragAwayEvent += OnDragAwayLeftHand;
            }
            if (_rightHandDragDetector != null) {
                _rightHandDragDetector.DragOverEvent += OnDragOverRightHand;
                _rightHandDragDetector.DragAwayEvent += OnDragAwayRightHand;
            }
            // Anonymous handlers cannot be removed later, so they are added on the first Init only.
            _leftHand.OnSlotAcceptCallback += (detector, o) => TrySetItemInHand(detector, true);
            _leftHand.OnSlotRejectedCallback += (detector, o) => TrySetItemInHand(detector, false);

            _rightHand.OnSlotAcceptCallback += (detector, o) => TrySetItemInHand(detector, true);
            _rightHand.OnSlotRejectedCallback += (detector, o) => TrySetItemInHand(detector, false);
        }

        public override void ManualStart()
        {
            base.ManualStart();
            object objInHand;
            // Reapplies the held-item flags saved in State. TrySetItemInHand reads the attached
            // item's HandState, so the slot must already hold its object at this point.
            if (State.TryGetValue("ItemInRightHand", out objInHand) && (bool)objInHand) {
                TrySetItemInHand(_rightHand, true);
            }
            if (State.TryGetValue("ItemInLeftHand", out objInHand) && (bool)objInHand) {
                TrySetItemInHand(_leftHand, true);
            }
        }

        protected override void ClearBodyStates()
        {
            base.ClearBodyStates();

            Handler["Fishing"] = false;
            Handler["PlayingContrabass"] = false;
        }

        protected override void UpdateSlots()
        {
            // Hands refuse new items while the Lie flag is set, and this is applied before the
            // base slot update runs.
            _leftHand.AcceptEnabled = !Handler["Lie"];
            _rightHand.AcceptEnabled = !Handler["Lie"];

            base.UpdateSlots();
        }
    }
}
