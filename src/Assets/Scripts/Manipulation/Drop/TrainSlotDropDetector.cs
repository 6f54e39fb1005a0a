/*
 * Slot drop detector for a train slot that turns each accepted object to a fixed -90° yaw and
 * exposes the slotted object's animation and align components. It offers two ways to reject, and
 * only one of them raises TrainSlotRejectCallback.
 */
using System;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using UnityEngine;

namespace Assets.Scripts.Manipulation.Drop {
    public class TrainSlotDropDetector : SlotDropDetector {
        [SerializeField] private SplineWalker _sw;
        public SplineWalker SplineWalker {
            get { return _sw; }
        }

        public event Action TrainSlotRejectCallback;

        /// <summary>
        /// Any base result other than Accept, including InteractionAccept, is reported as
        /// DontAccept. resultPos still comes from the base call either way.
        /// </summary>
        public override SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info) {
            var result = base.Accept(otherObject, out resultPos, info);
            if (result == SlotAcceptResult.Accept) {
                otherObject.transform.localEulerAngles = new Vector3(0, -90, 0);
                return SlotAcceptResult.Accept;
            }
            return SlotAcceptResult.DontAccept;
        }

        public SingleActionAnimationController GetSlotObjectAnimationController() {
            if (AttachedMovableObject != null) {
                return AttachedMovableObject.GetComponent<SingleActionAnimationController>();
            }
            return null;
        }
        
        public AlignHelper GetAlignController() {
            if (AttachedMovableObject != null) {
                return AttachedMovableObject.GetComponentInChildren<AlignHelper>();
            }
            return null;
        }
        
        /// <summary>
        /// Releases and disables the slot exactly as Reject does, but without raising
        /// TrainSlotRejectCallback, so subscribers are not told.
        /// </summary>
        public void FakeReject() {
            base.Reject();
            SetEnabled(false);
        }
        public override void Reject() {
            base.Reject();
            SetEnabled(false);
            if (TrainSlotRejectCallback != null)
                TrainSlotRejectCallback.Invoke();
        }
    }
}
