/*
 * Bobs its transform up and down while enabled and, as a drop detector, refuses every drop.
 */
using DG.Tweening;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Spawn;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation {
    public class FloatingSlotAnimator : SceneObject, IDropDetector {

        [Dependency]
        public MovableObjectSpawner Spawner { protected get; set; }

        private Vector3 _localPos;

        private void OnEnable() {
            // The start position is saved so OnDisable can restore it after killing the tween.
            _localPos = transform.localPosition;
            var curve = Spawner.FloatAnimation;
            // The tween lasts as long as the curve's last key time, loops without end, and moves
            // toward local Y = 1 shaped by the curve.
            transform.DOLocalMoveY(1, curve[curve.length-1].time)
                .SetEase(curve)
                .SetLoops(-1);
        }
        
        private void OnDisable() {
            transform.DOKill();
            transform.localPosition = _localPos;
        }

        public void Reject() { }

        public SlotAcceptResult Accept(MovableObject otherObject, out Vector3 result, AcceptInfo info) {
            result = Vector3.zero;
            return SlotAcceptResult.DontAccept;
        }
    }
}
