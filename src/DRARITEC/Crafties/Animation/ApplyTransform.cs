/*
 * ApplyTransform copies another transform's world position, rotation and local scale onto its own
 * object every frame, in edit mode as well as in play mode. The subclass follows the origin in
 * play mode only while its parent MovableObject is attached. When the object is detached, it puts
 * back the local pose it recorded in Awake.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Animation
{
    /// <summary>
    /// Update also runs in the editor, so the copied pose is visible while editing the scene.
    /// </summary>
    [ExecuteInEditMode]
    public class ApplyTransform : MonoBehaviour
    {
        [SerializeField]
        private Transform _origin;

        public Transform Origin {
            set { _origin = value; }
        }

        public virtual void Start()
        {
            if (_origin == null) {
                Debug.LogError("Origin transform not set in " + name);
            }
        }


        public virtual void Update()
        {
            if (_origin == null) {
                return;
            }
            // Position and rotation are copied in world space, but scale is copied from the
            // origin's local scale.
            transform.position = _origin.position;
            transform.rotation = _origin.rotation;
            transform.localScale = _origin.localScale;
        }
    }

    public class ApplyTransformIfAttachedToSlot : ApplyTransform
    {
        private Manipulation.Controllers.MovableObject _movableObject;

        private Vector3 _savedPosition;
        private Vector3 _savedRotation;

        /// <summary>
        /// Records the local pose before any Update can move the object, so that pose can be
        /// restored whenever the object is detached.
        /// </summary>
        public void Awake()
        {
            _savedPosition = transform.localPosition;
            _savedRotation = transform.localEulerAngles;
        }

        public override void Start()
        {
            base.Start();
            _movableObject = GetComponentInParent<Manipulation.Controllers.MovableObject>();
            if (_movableObject == null) {
                Debug.LogError("This component works only with MovableObjects");
            }
        }

        public override void Update()
        {
            // Outside play mode the origin is followed unconditionally, whether or not the object
            // is attached.
            if (!Application.isPlaying) {
                base.Update();
                return;
            }
            if (_movableObject == null) {
                return;
            }

            if (_movableObject.IsAttached) {
                base.Update();
            } else {
                // While detached, the saved local pose is reapplied every frame, which undoes any
                // earlier copying from the origin.
                transform.localPosition = _savedPosition;
                transform.localEulerAngles = _savedRotation;
            }
        }
    }
}
