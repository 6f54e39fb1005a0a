/*
 * Serializable snapshot of a Transform's local position, rotation and scale. Apply copies from a
 * transform into the snapshot and Extract writes the snapshot back onto a transform.
 */
using System;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Handles
{
    [Serializable]
    public class MiniTransform
    {
        public Vector3 localPosition;

        public Quaternion localRotation;

        public Vector3 localScale;

        public MiniTransform(Transform transform)
        {
            Apply(transform);
        }

        public void Apply(Transform transform)
        {
            localPosition = transform.localPosition;
            localRotation = transform.localRotation;
            localScale = transform.localScale;
        }

        /// <summary>
        /// All three values are local, so where the result ends up in world space depends on the
        /// target's current parent.
        /// </summary>
        public void Extract(Transform transform)
        {
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            transform.localScale = localScale;
        }
    }
}
