/*
 * Lets the base slot decide first and passes its result through unchanged. Only on Accept does a
 * coroutine play the item's SingleActionAnimationController, if it has one, wait _animationTime
 * seconds and stop it, then reject the item, return it to its LastStablePos and turn its physics
 * back on.
 */
using System.Collections;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.Manipulation.Controllers;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Drop
{
    /// <summary>
    /// A slot where the accepted item plays its action for a while (a sponge cleaning, a brush
    /// washing) and then goes back where it was taken from.
    /// </summary>
    public class AnimationSlotDropDetector : SlotDropDetector
    {
        [SerializeField]
        private float _animationTime = 1f;

        public override SlotAcceptResult Accept(MovableObject otherObject, out Vector3 resultPos, AcceptInfo info)
        {
            var result = base.Accept(otherObject, out resultPos, info);
            if (result == SlotAcceptResult.Accept)
            {
                StartCoroutine(PlayAnimation(otherObject));
            }
            return result;
        }

        private IEnumerator PlayAnimation(MovableObject movableObject)
        {
            var animation = movableObject.GetComponent<SingleActionAnimationController>();
            if (animation != null) animation.Play();

            yield return new WaitForSeconds(_animationTime);

            if (animation != null) animation.Stop();
            OnAnimationEnd();
        }

        protected virtual void OnAnimationEnd()
        {
            // The item may have left the slot during the wait; then there is nothing to return.
            var movableObject = AttachedMovableObject;
            if (movableObject == null)
            {
                return;
            }

            // Reject comes first so the acceptors hear of it while the item is still attached, and
            // its parent is cleared before it is moved.
            Reject();
            movableObject.transform.position = movableObject.LastStablePos;
            movableObject.EnablePhysics(true);
        }
    }
}
