/*
 * Slot that cleans away a dirt spot: an accepted drop shrinks the graphic to zero over
 * _timeForClean, and when the base class's slot animation ends the whole parent static object is
 * despawned.
 */
using DG.Tweening;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.State;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class DirtController : AnimationSlotDropDetector
    {
        [SerializeField]
        [Space(10)]
        private float _timeForClean;
        
        [SerializeField]
        private GameObject _graphicObject;
        
        public override SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info)
        {
            
            var acceptResult =  base.Accept(otherObject, out resultPos, info);
            if (acceptResult == SlotAcceptResult.Accept)
            {
                // The shrink runs only for an Accept result; refused drops leave the dirt as it
                // is.
                _graphicObject.transform.DOScale(Vector3.zero, _timeForClean);
            }
            
            return acceptResult;
        }

        protected override void OnAnimationEnd()
        {
            base.OnAnimationEnd();
            
            StaticObjectSpawner.Despawn(GetComponentInParent<StaticObject>().gameObject, Ease.OutQuint);
        }
    }
}
