/*
 * Enabling or disabling sets a flag and calls SetEnabled on each InteractiveObject this controller
 * owns, that is, each one whose nearest InteractiveObjectController up the tree is this one.
 */
using System.Linq;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Crafties.Manipulation
{
    /// <summary>
    /// Owns the InteractiveObjects below it that no nearer controller owns, and switches them off
    /// while its object is dragged.
    /// </summary>
    public class InteractiveObjectController : SceneObject
    {
        /// <summary>
        /// Starts true and records only the last call; it is not checked before toggling.
        /// </summary>
        private bool _interactiveObjectsEnabled = true;

        public virtual void Start()
        {
        }

        public void DisableInteractiveObjects()
        {
            SetInteractiveObjectsEnabled(false);
        }

        public void EnableInteractiveObjects()
        {
            SetInteractiveObjectsEnabled(true);
        }

        public bool IsInteractiveObjectsEnabled()
        {
            return _interactiveObjectsEnabled;
        }

        public T[] GetIOControllerChildren<T>() where T : InteractiveObject
        {
            // GetComponentInParent starts at the object itself, so objects under a nested
            // controller are filtered out and left to that controller.
            return GetComponentsInChildren<T>()
                .Where(io => io.GetComponentInParent<InteractiveObjectController>().gameObject == gameObject)
                .ToArray();
        }

        private void SetInteractiveObjectsEnabled(bool enabled)
        {
            _interactiveObjectsEnabled = enabled;
            foreach (var interactiveObject in GetIOControllerChildren<InteractiveObject>())
            {
                interactiveObject.SetEnabled(enabled);
            }
        }
    }
}
