/*
 * Single-spot generator that produces its item only once, and only if the current scene started
 * without an extra copy of it. Once the item is taken, the generator pauses.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Generators {
    public class GenerateIfNoAnotherInScene : GeneratorBase {
        bool _isFree = true;
        protected override bool IsFree {
            get {
                return _isFree && ObjectIndexer.CountOfExtraElementCurrentSceneOnStart(_item)  == 0;
            }
        }

        protected override Transform GetFreeTransform() {
            _isFree = false;
            return transform;
        }

        protected override void ReturnTransform(Transform freeTransform) {
            Paused = true;
        }
    }
}
