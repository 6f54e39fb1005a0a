/*
 * Lets a scene object switch its own colliders on or off as a group, leaving the colliders of a
 * nested MovableObject untouched so that object stays interactive.
 */
using System.Linq;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Statistics;
using DRARITEC.Crafties.UserInput;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties
{
    public class InteractiveObject : SceneObject
    {
        private Collider[] colliders;

        public override void Awake()
        {
            base.Awake();
            colliders = GetComponentsInChildren<Collider>();

            var component = GetComponentInChildren<MovableObject>();
            if (component != null)
            {
                var movableColliders = component.GetComponentsInChildren<Collider>();
                // Colliders under the first MovableObject found in this object's children are
                // removed, and Except also drops duplicates, so SetEnabled never toggles them.
                colliders = colliders.Except(movableColliders).ToArray();
            }
        }

        public virtual void SetEnabled(bool enabled)
        {
            foreach (var c in colliders)
            {
                c.enabled = enabled;
            }
        }
    }
}
