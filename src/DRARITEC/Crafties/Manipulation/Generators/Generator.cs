/*
 * Generator whose own transform is its only spot, occupied from generation until the item is
 * taken.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Generators {
    public class Generator : GeneratorBase {
        private bool _isFree = true;
        protected override bool IsFree {
            get { return _isFree; }
        }

        protected override Transform GetFreeTransform() {
            _isFree = false;
            return transform;
        }
        protected override void ReturnTransform(Transform freeTransform) {
            _isFree = true;
        }
    }
}
