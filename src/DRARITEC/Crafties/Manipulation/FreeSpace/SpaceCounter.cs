/*
 * Counts colliders staying in its trigger. Count exposes the total from the previous physics step
 * while _count gathers the next one.
 */
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.FreeSpace {
    public class SpaceCounter : SceneObject {

        private int _lastCount;
        private int _count;
        public int Count {
            get { return _lastCount; }
        }
        public override void Awake() {
            base.Awake();
        }

        public void OnTriggerStay(Collider col) {
            _count++;
        }

        public void FixedUpdate() {
            _lastCount = _count;
            _count = 0;
        }
    }
}
