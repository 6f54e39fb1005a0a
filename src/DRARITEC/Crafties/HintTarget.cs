/*
 * Gives the world point a hint anchors to: this object's position, shifted by an inspector offset
 * when the character's animation controller reports sitting, lying left or lying right.
 */
using DRARITEC.Crafties.Animation;
using UnityEngine;

namespace DRARITEC.Crafties
{
    public class HintTarget : MonoBehaviour
    {
        public Vector3 SitOffset;
        public Vector3 LieLeftOffset;
        public Vector3 LieRightOffset;

        public Vector3 GetPosition(HandLessCharAnimationController animationController)
        {
            // With no controller, or while the character is dragged, no pose offset applies; any
            // body state other than the three listed also returns the plain position.
            if (animationController == null || animationController.IsDragging)
            {
                return transform.position;
            }

            switch (animationController.BodyState)
            {
                case CharacterBodyState.Sit:
                    return transform.position + SitOffset;
                
                case CharacterBodyState.LieLeft:
                    return transform.position + LieLeftOffset;

                case CharacterBodyState.LieRight:
                    return transform.position + LieRightOffset;

                default:
                    return transform.position;
            }
        }
    }
}
