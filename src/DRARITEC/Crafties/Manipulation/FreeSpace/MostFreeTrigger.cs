/*
 * Picks the least occupied of its child SpaceCounters, judged by the overlap count each one
 * completed in the last physics step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.FreeSpace {
    public class MostFreeTrigger : SceneObject, IFreeSpace {
        private SpaceCounter[] _freeSpaces;
        public override void Awake() {
            base.Awake();
            _freeSpaces = GetComponentsInChildren<SpaceCounter>();
            if (_freeSpaces.Length < 1)
                Debug.LogError("Not found space counters");
        }
        public SpaceCounter GetFreeSpaceCounter() {
            // Ties keep child order because OrderBy is stable. With no counters, First throws.
            return _freeSpaces.OrderBy(f => f.Count).First();
        }

        public Transform GetFreeTransform() {
            return GetFreeSpaceCounter().transform;
        }

        /// <summary>
        /// Returns up to count spot transforms, least occupied first.
        /// </summary>
        public IEnumerable<Transform> GetFreeTransform(int count) {
            return _freeSpaces.OrderBy(f => f.Count).Select(f => f.transform).Take(count);
        }
    }
}
