/*
 * Lets the sprite-sheet UV animation take its cell index from any single translate, rotate or
 * scale component of the animated node, chosen in the inspector.
 */
using UnityEngine;

namespace DRARITEC.Crafties.ArtTools
{
    internal class UVAnimationMulti : UVAnimation
    {
        [SerializeField]
        private AnimatedAttribute _attribute;

        protected override float GetValue()
        {
            switch (_attribute)
            {
                    case AnimatedAttribute.TranslateX : return _animatedNode.transform.localPosition.x;
                    case AnimatedAttribute.TranslateY : return _animatedNode.transform.localPosition.y;
                    case AnimatedAttribute.TranslateZ : return _animatedNode.transform.localPosition.z;

                    // Rotations are read as Euler angles from 0 to 360 degrees, so the scale
                    // factor applies to degrees here, not position units.
                    case AnimatedAttribute.RotateX : return _animatedNode.transform.localRotation.eulerAngles.x;
                    case AnimatedAttribute.RotateY : return _animatedNode.transform.localRotation.eulerAngles.y;
                    case AnimatedAttribute.RotateZ : return _animatedNode.transform.localRotation.eulerAngles.z;

                    case AnimatedAttribute.ScaleX : return _animatedNode.transform.localScale.x;
                    case AnimatedAttribute.ScaleY : return _animatedNode.transform.localScale.y;
                    case AnimatedAttribute.ScaleZ : return _animatedNode.transform.localScale.z;

                    // Any other value falls back to X translation, the same value the base class
                    // reads.
                    default : return _animatedNode.transform.localPosition.x;
            }
            
        }

        public enum AnimatedAttribute
        {
            TranslateX, TranslateY, TranslateZ, RotateX, RotateY, RotateZ, ScaleX, ScaleY, ScaleZ
        }
    }
}
