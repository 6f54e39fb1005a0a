/*
 * Drives a movable object's graphics child through drag states: on the drag camera its tilt is
 * cleared and it moves to the ignore-raycast layer, and on the main camera its tilt and original
 * layer come back. Each state change is pushed down to nested MovableObjects under the same
 * parent, so carried items follow their holder.
 */
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Switch;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Unity.Extensions;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation.Controllers
{
    public class MOGraphics
    {
        private readonly MovableObject _mo;
        private readonly GameObject _graphics;
        private readonly int _layer;
        private readonly RotateState _rotateState;
        private MODragState _dragState;


        public MOGraphics(MovableObject mo, GameObject graphics, RotateState rotateState, GameObject shadowPrefab)
        {
            _mo = mo;
            _graphics = graphics;
            // The graphics' starting layer, restored when returning to the main camera.
            _layer = _graphics.layer;
            _rotateState = rotateState;
        }


        public void Start()
        {
            SetRotation();
        }

        private void SetRotation()
        {
            // Attached objects keep whatever rotation they have; the configured tilt applies only
            // to free ones.
            if (_mo.IsAttached)
            {
                return;
            }

            switch (_rotateState)
            {
                case RotateState.None:
                    break;

                case RotateState.OnLeft:
                    Transform.localEulerAngles = new Vector3(0, 0, -60);
                    break;

                case RotateState.OnRight:
                    Transform.localEulerAngles = new Vector3(0, 0, 60);
                    break;
            }
        }

        private void ClearRotation()
        {
            Transform.localEulerAngles = Vector3.zero;
        }

        public MODragState DragState
        {
            set
            {
                _dragState = value;

                switch (_dragState)
                {
                    case MODragState.DragCamera:
                        ClearRotation();
                        _graphics.SetLayerRecursively(Layers.IgnoreRaycast.LayerIndex);
                        break;

                    // StartMainCamera leaves rotation and layer as they were, so the object still
                    // ignores raycasts until MainCamera is set.
                    case MODragState.StartMainCamera:
                        break;

                    case MODragState.MainCamera:
                        SetRotation();
                        _graphics.SetLayerRecursively(_layer);
                        break;
                }

                // Every MovableObject under the graphics' parent, including the parent's own; the
                // instance id check skips the parent, whose setter would otherwise call itself
                // without end.
                var children = _graphics.transform.parent.GetComponentsInChildren<MovableObject>();
                foreach (var child in children)
                    if (child.gameObject.GetInstanceID() != _graphics.transform.parent.gameObject.GetInstanceID())
                        child.Graphics.DragState = value;
            }
        }

        public Transform Transform
        {
            get { return _graphics.transform; }
        }

        public GameObject GameObject
        {
            get { return _graphics; }
        }
    }
}
