/*
 * Slot acceptor that, while the parent movable is in water, accepts dropped objects and records
 * them as the movable's RerouteMovableObject. Rejection clears it, and out of water drops are
 * refused. Force-accept sets the reroute without the water check.
 */
using DRARITEC.Crafties.Manipulation.Drop;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers {

    public class SerfController : InteractiveObjectController, ISlotAcceptor {
        private MovableObject _movable;
        
        public override void Awake() {
            base.Awake();
            
            // Looked up once in Awake. All three slot callbacks dereference it.
            _movable = GetComponentInParent<MovableObject>();
            
        }

        public SlotAcceptResult OnSlotAccept(MovableObject otherObject, SlotDropDetector slot)
        {
            if (_movable.InWater)
            {
                // Временное поведение до полноценной анимации
                _movable.RerouteMovableObject = otherObject;
                return SlotAcceptResult.Accept;
            }

            return SlotAcceptResult.DontAccept;
        }

        public void OnSlotRejected(MovableObject otherObject, SlotDropDetector slot) {
             _movable.RerouteMovableObject = null;
        }
        
        public void OnForceAccept(MovableObject otherObject, SlotDropDetector slot) {
           _movable.RerouteMovableObject = otherObject;
        }
    }
}
