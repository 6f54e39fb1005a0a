/*
 * Moves a MovableObject between the main view and a drag view with short DOTween position tweens,
 * raising started and finished events around each move. ZoomIn places the object on the ray from
 * the Camera on this GameObject through the tap point, at Config.DragDistance. ZoomOut moves it to
 * a given position, and StopSwitch then finishes the camera switch. The camera is fetched in
 * Start, so zooms called earlier find no camera.
 */
using DG.Tweening;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using UnityDI;
using UnityEngine;
using LifeCycle = UnityDI.SceneObjectBinding.LifeCycle;

namespace DRARITEC.Crafties.Manipulation
{
    public class AnimatedZoomHelper : UnityDI.SceneObjectBinding.SceneObject 
    {
        [Dependency]
        public CraftiesConfig Config { private get; set; }

        public delegate void ZoomedEventHandler(MovableObject movableObject);

        public event ZoomedEventHandler ZoomOutFinishedCallback;
        public event ZoomedEventHandler ZoomOutStartedCallback;

        public event ZoomedEventHandler ZoomInFinishedCallback;
        public event ZoomedEventHandler ZoomInStartedCallback;

        /// <summary>
        /// Duration in seconds of both the zoom-in and zoom-out tweens.
        /// </summary>
        private const float ZoomTime = 0.1f;
        private Camera _camera;

        public void Start()
        {
            _camera = GetComponent<Camera>();
        }

        public void ZoomIn(MovableObject movableObject, Vector2 tapPosition, Vector3 dragPointOffset, bool smooth = true)
        {
            if (ZoomInStartedCallback != null)
            {
                ZoomInStartedCallback(movableObject);
            }

            // DOComplete jumps any running tweens on this transform to their end values first, so
            // an unfinished zoom-out cannot later pull the object away from the drag position.
            movableObject.transform.DOComplete();
                                   
            movableObject.transform.localScale = Vector3.one;
            movableObject.SwitchToDragCamera();

            var ray = _camera.ScreenPointToRay (tapPosition);
            // Subtracting dragPointOffset keeps the point the user grabbed under the finger,
            // instead of the object's pivot.
            var center = ray.GetPoint(Config.DragDistance) - dragPointOffset;

            if (smooth)
            {
                // The last argument turns off snapping to whole units. The finished event fires
                // only when the tween completes.
                movableObject.transform.DOMove(center, ZoomTime, false).OnComplete(delegate
                {
                    if (ZoomInFinishedCallback != null)
                    {
                        ZoomInFinishedCallback(movableObject);
                    };
                });
            }
            else
            {
                movableObject.transform.position = center;
                if (ZoomInFinishedCallback != null)
                {
                    ZoomInFinishedCallback(movableObject);
                }
            }

        }

        public void ZoomOut(MovableObject movableObject, Vector3 newPos, bool immediately)
        {
            if (ZoomOutStartedCallback != null)
            {
                ZoomOutStartedCallback(movableObject);
            }

            // DOKill stops running tweens on the transform without applying their end values,
            // unlike ZoomIn's DOComplete.
            movableObject.transform.DOKill();
            movableObject.StartSwitchingToMainCamera();

            // A destroyed object cannot be tweened, so the switch is finished at once in that
            // case, just as when immediately is set.
            if (immediately || movableObject.LifeCycle == LifeCycle.Destroyed)
            {
                StopSwitch(movableObject);
            } else
            {
                movableObject.transform.DOMove(newPos, ZoomTime, false).OnComplete(
                    () => StopSwitch(movableObject));
            }
        }

        /// <summary>
        /// Ends the camera switch before raising ZoomOutFinishedCallback, so handlers see the
        /// finished state.
        /// </summary>
        private void StopSwitch(MovableObject movableObject)
        {
            movableObject.StopSwitchingToMainCamera();

            if (ZoomOutFinishedCallback != null)
            {
                ZoomOutFinishedCallback(movableObject);
            }
        }
    }
}
