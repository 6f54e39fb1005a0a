/*
 * Handles one picked MovableObject through selection, dragging, drop resolution and deselection.
 * Selection zooms the object in through ZoomHelper. StartDrag pulls it out of its current slot,
 * and DragTo moves it at a fixed camera distance while notifying drag detectors under the finger.
 * StopDrag or InterruptDrag then decide between a slot, a surface or a return, and Deselect zooms
 * the object out to _landingPos. _landingPos is shared by every stage: selection, dragging,
 * accepting detectors and surface drops each overwrite it, and ZoomOut consumes it.
 */
using System.Collections.Generic;
using DG.Tweening;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.Config;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Generators;
using DRARITEC.Crafties.Manipulation.Routers;
using DRARITEC.Crafties.Manipulation.Surface;
using DRARITEC.Crafties.Manipulation.Tap;
using DRARITEC.Crafties.Spawn;
using DRARITEC.Crafties.Statistics;
using DRARITEC.Scripts.Manipulation.Drag;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Manipulation
{
    public class ObjectManipulator
    {
        /// <summary>
        /// Current selection; null means nothing is selected, which is what ObjectSelected reports.
        /// </summary>
        private MovableObject _movableObject;

        /// <summary>
        /// Drag detector under the finger on the previous DragTo, kept so enter and leave calls
        /// fire only on change.
        /// </summary>
        private IDragDetector _lastDragDetector;
        /// <summary>
        /// Drop detector the object sat in when the drag began; it was told to Reject and is asked
        /// to take the object back if no other target accepts it.
        /// </summary>
        private IDropDetector _rejectedFromDropDetector;
        /// <summary>
        /// Generator parent found at drag start; when set, InterruptDrag runs the full StopDrag
        /// resolution.
        /// </summary>
        private GeneratorBase _rejectFromGenerator;

        /// <summary>
        /// Latest screen position, clamped during drags, used for the drop raycasts and by
        /// ResetRotation.
        /// </summary>
        private Vector2 _screenTouchPos;
        /// <summary>
        /// World position handed to ZoomOut on Deselect.
        /// </summary>
        private Vector3 _landingPos;
        /// <summary>
        /// World offset from the picked point to the object's pivot, so the object does not jump
        /// when grabbed; it stays zero for routed and forced selections.
        /// </summary>
        private Vector3 _dragOffset;

        [Dependency]
        public Camera Camera { private get; set; }
        
        [Dependency]
        public ISurfaceFinder SurfaceFinder { private get; set; }

        [Dependency]
        public AnimatedZoomHelper ZoomHelper { private get; set; }
        
        [Dependency]
        public CraftiesConfig Config { private get; set; }

        [Dependency]
        public StatsCollector Stats { private get; set; }

        [Dependency]
        public Container Container { private get; set; }

        public bool ObjectSelected
        {
            get { return _movableObject != null; }
        }

        public MovableObject MovableObjectSelected
        {
            get { return _movableObject; }
        }

        public bool TryToSelectObjectAt(Vector2 position)
        {
            Vector3 worldPos;
            // ClickMask decides which layers can be picked; worldPos is the hit point used for the
            // grab offset.
            SceneObject gameObjectUnderPoint = CameraUtils.FindGameObjectUnder(Camera, position,
                Layers.ClickMask(), out worldPos);

            if (gameObjectUnderPoint == null)
            {
                Debug.Log("Object not found at " + position);
                return false;
            }

            _dragOffset = Vector3.zero;
            var movableObjectRouter = gameObjectUnderPoint.GetComponent<IMovableObjectRouter>();
            // A router hands over its target as is, skipping the spawning and enabled checks of
            // the other branch.
            if (movableObjectRouter != null)
            {
                _movableObject = movableObjectRouter.MovableObject;
                if (_movableObject == null)
                {
                    return false;
                }
            }
            else
            {
                _movableObject = gameObjectUnderPoint.GetComponentInParent<MovableObject>();
                if (_movableObject == null)
                {
                    return false;
                }
                // Objects still spawning cannot be picked; the field is cleared so ObjectSelected
                // stays false.
                if (_movableObject.LifeCycle == LifeCycle.Spawning)
                {
                    _movableObject = null;
                    return false;
                }

                if (!_movableObject.IsInteractiveObjectsEnabled())
                {
                    _movableObject = null;
                    return false;
                }
                if (_movableObject.RerouteMovableObject != null)
                {
                    // A rerouted object is dragged by its pivot, because the offset was measured
                    // on the object that was hit.
                    _movableObject = _movableObject.RerouteMovableObject;
                }
                else
                {
                    // Hit at (1,2,0) on an object with its pivot at (1,1,0) gives an offset of
                    // (0,1,0), so DragTo keeps the pivot one unit below the finger's world point.
                    _dragOffset = worldPos - _movableObject.gameObject.transform.position;
                }
            }

            // ResetRotation unsubscribes itself when the zoom-in finishes, and Deselect
            // unsubscribes it if the zoom-in never finished.
            ZoomHelper.ZoomInFinishedCallback += ResetRotation;

            SelectObject(_movableObject, position);
            return true;
        }

        public void ForceSelect(MovableObject movableObject, Vector2 position)
        {
            _movableObject = movableObject;
            _dragOffset = Vector3.zero;
            SelectObject(_movableObject, position, false);
        }

        private void SelectObject(MovableObject movableObject, Vector2 position, bool smooth = true)
        {
            _screenTouchPos = position;
            // The start position becomes the landing position, so deselecting without a drag
            // returns the object to where it was.
            _landingPos = _movableObject.transform.position;

            ZoomHelper.ZoomIn(_movableObject, position, _dragOffset, smooth);
        }

        public bool TryToTap(Vector2 touchPosition)
        {
            SceneObject gameObjectUnder = CameraUtils.FindGameObjectUnder(Camera, touchPosition, Layers.Tap.Mask);
            if (gameObjectUnder != null)
            {
                // Every tap detector in the hit object's parent chain is notified and logged
                // separately; the tap counts as handled if there was at least one.
                var tapDetectors = gameObjectUnder.GetComponentsInParent<ITapDetector>();
                foreach (var tapDetector in tapDetectors)
                {
                    tapDetector.OnTap();
                    Stats.ItemTap(gameObjectUnder.gameObject);
                }

                if (tapDetectors.Length > 0)
                {
                    return true;
                }
            }

            return false;
        }

        public void Deselect(bool immediately)
        {
            // Set while an interaction effect plays; AsyncDeselect clears it and deselects once
            // the effect calls back.
            if (_ignoreDeselect)
            {
                return;
            }

            // DontDrop and DestroyAfterTouchFinished objects get their finish notification even if
            // no drag ran, unless SurfaceDrop already sent it in this cycle.
            if (!_isCheckDropTypeWorked)
            {
                CheckDropType();
            }

            // Reset here so the next selection starts with the check not yet done.
            _isCheckDropTypeWorked = false;
            
            if (_movableObject != null)
            {
                ZoomHelper.ZoomInFinishedCallback -= ResetRotation;
                ZoomHelper.ZoomOut(_movableObject, _landingPos, immediately);
            }
            _movableObject = null;
            _lastDragDetector = null;
        }

        private bool _ignoreDeselect;
        private MovableObject _lastMovableObject;
        /// <summary>
        /// Written by NotifyDragDetectors and read by MovableDragDetector, which is why DragTo
        /// calls them in that order.
        /// </summary>
        private SceneObject _sceneObjectUnder;
        private bool _isCheckDropTypeWorked;

        private void AsyncDeselect()
        {
            _ignoreDeselect = false;
            Deselect(false);
        }

        public void StartDrag()
        {
            _ignoreDeselect = false;
            Debug.Log("Start drag " + _movableObject.name);

            _rejectFromGenerator = _movableObject.GetComponentInParent<GeneratorBase>();
            // The pre-drag position is kept on the object as the fallback for returns and for
            // objects that are not dropped.
            _movableObject.LastStablePos = _landingPos;
            _movableObject.OnDragStarted();

            _rejectedFromDropDetector = _movableObject.GetComponentInParent<IDropDetector>();
            if (_rejectedFromDropDetector != null)
            {
                // The object is released from the slot it sat in; that slot is remembered so it
                // can take the object back.
                _rejectedFromDropDetector.Reject();
            }
        }

        public void DragTo(Vector2 screenPos)
        {
            // Clamped to the screen, so a finger at x = -20 is treated as x = 0 and the object
            // cannot leave the view.
            screenPos.x = Mathf.Clamp(screenPos.x, 0, Screen.width);
            screenPos.y = Mathf.Clamp(screenPos.y, 0, Screen.height);
            _screenTouchPos = screenPos;
            
            // Config.DragDistance fixes the depth, so dragged objects move on a plane at that
            // distance from the camera.
            var worldPos = Camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, Config.DragDistance));

            _movableObject.transform.position = worldPos - _dragOffset;
            CameraUtils.BoundToLowerEdgeOfCamera(Camera, _movableObject);
            // The landing position tracks the bounded drag position, so a later Deselect without a
            // drop zooms out from here.
            _landingPos =  _movableObject.transform.position;
            NotifyDragDetectors(screenPos);

            MovableDragDetector(screenPos);
        }

        public void InterruptDrag(DropType type)
        {
            // The drag ended over the UI, so the fallback is the position held before the drag.
            _landingPos = _movableObject.LastStablePos;
            if (_rejectFromGenerator != null)
            {
                StopDrag();
            }
            else
            {
                _movableObject.OnDragFinish();
                
                Vector3 returnPos;
                // Only a NotFound drop tries the original slot again; if that slot accepts, the
                // result is reported as a Drop at the slot's position.
                if (_rejectedFromDropDetector != null && type == DropType.NotFound &&
                    _rejectedFromDropDetector.Accept(_movableObject, out returnPos,
                        new AcceptInfo {AcceptType = AcceptType.ReturnToSlot}) == SlotAcceptResult.Accept)
                {
                    _landingPos = returnPos;
                    type = DropType.Drop;
                }
                _movableObject.OnDragFinished(new DropInfo {Type = type});
            }
        }

        public void StopDrag()
        {
            _movableObject.SetInteractionDrop(false);
            // The point and sweep queries run while SetInteractionDrop is false, and the setting
            // is restored right after them.
            var underObj = CameraUtils.FindGameObjectsUnder(Camera, _screenTouchPos, Layers.Drop.Mask, _movableObject);
            var underObjSweep = CameraUtils.FindGameObjectUnderSweep(Camera, _screenTouchPos, _movableObject);
            _movableObject.SetInteractionDrop(true);
            _movableObject.OnDragFinish();

            SlotAcceptResult slotAcceptResult;
            if (TryToDrop(underObj, underObjSweep, out slotAcceptResult))
            {
                _movableObject.OnDragFinished(new DropInfo {Type = DropType.Drop});

                if (!_movableObject.IsDestroying)
                {
                    // Fake and interaction accepts still run the surface drop, so the object lands
                    // in the scene as well; a plain Accept keeps the landing position set by the
                    // detector.
                    if (slotAcceptResult == SlotAcceptResult.FakeAccept || slotAcceptResult == SlotAcceptResult.InteractionAccept)
                    {
                        SurfaceDrop(_movableObject, _screenTouchPos, ref _landingPos, _rejectedFromDropDetector, _movableObject.LastStablePos);
                    }
                }
                
                var effect = _movableObject.GetComponent<IEffect>();
                if (effect != null && slotAcceptResult == SlotAcceptResult.InteractionAccept)
                {
                    effect.Play(AsyncDeselect);
                    // Deselect is suppressed until the effect calls AsyncDeselect.
                    _ignoreDeselect = true;
                }
            }
            else
            {
                // No detector accepted, so the object goes to a surface, back to its slot or back
                // to its start.
                SurfaceDrop(_movableObject, _screenTouchPos, ref _landingPos, _rejectedFromDropDetector, _movableObject.LastStablePos);
            }
        }

        private bool TryToDrop(IEnumerable<SceneObject> gameObjectUnderPoint, IEnumerable<SceneObject> gameObjectsUnderSweep, 
            out SlotAcceptResult result)
        {
            // Detectors under the exact touch point are tried first; the collider sweep is only
            // the fallback.
            var pointAcceptInfo = new AcceptInfo {AcceptType = AcceptType.AcceptByPoint};
            SlotAcceptResult resultByPoint;
            if (CheckObjectDrop(gameObjectUnderPoint, pointAcceptInfo, out resultByPoint))
            {
                result = resultByPoint;
                return true;
            }
            
            var colliderAcceptInfo = new AcceptInfo {AcceptType = AcceptType.AcceptByCollider};
            SlotAcceptResult resultByCollider;
            if (CheckObjectDrop(gameObjectsUnderSweep, colliderAcceptInfo, out resultByCollider))
            {
                result = resultByCollider;
                return true;
            }

            result = SlotAcceptResult.None;
            return false;
        }
        
        public void SurfaceDrop(MovableObject movableObject, Vector2 screenPos, ref Vector3 landingPos, IDropDetector rejectFromDropDetector, Vector3 startPosition)
        {
            // DontDrop sends the object back to its start position, and DestroyAfterTouchFinished
            // despawns it. CheckDropType then returns true for both, so no surface search follows.
            if (movableObject.MovableObjectsDropEnum == MovableObjectsDropEnum.DontDrop)
            {
                landingPos = startPosition;
            }
            else if (movableObject.MovableObjectsDropEnum == MovableObjectsDropEnum.DestroyAfterTouchFinished)
            {
                // Чтобы не создавалась копия FakeAccept
                movableObject.IsAttached = false; 

                Container.Resolve<MovableObjectSpawner>().Despawn(movableObject, Ease.OutQuint, true);
            }
            
            if (CheckDropType())
            {
                return;
            }

            SurfaceInfo surface;
            if (SurfaceFinder.FindSurfaceToDrop(movableObject, screenPos, out surface))
            {
                // An object that floats and lands over water sits at the water hit point instead
                // of the landing point.
                landingPos = movableObject.FloatMethod.IsFloatInWater() && surface.InWater ?
                    surface.WaterHitPoint : surface.LandingPos;
                movableObject.OnDragFinished(new DropInfo {Type = DropType.Surface, SurfaceInfo = surface});
                movableObject.IsAttached = false;
            }
            else
            {
                if (rejectFromDropDetector != null)
                {
                    Vector3 returnPos;
                    if (rejectFromDropDetector.Accept(movableObject, out returnPos,
                            new AcceptInfo {AcceptType = AcceptType.ReturnToSlot}) == SlotAcceptResult.Accept)
                    {
                        landingPos = returnPos;
                        movableObject.OnDragFinished(new DropInfo {Type = DropType.Drop});
                        rejectFromDropDetector = null;
                        return;
                    }
                }
                
                // With no surface and no slot willing to take it, the object returns to its start
                // position and NotFound is reported.
                landingPos = startPosition;
                movableObject.OnDragFinished(new DropInfo {Type = DropType.NotFound});
            }
        }

        /// <summary>
        /// Sends the finish notification for the two drop modes that skip surface handling and
        /// records that it did, so Deselect does not send it again; it returns false when nothing
        /// is selected.
        /// </summary>
        public bool CheckDropType()
        {
            if (_movableObject == null)
            {
                return false;
            }
            
            if (_movableObject.MovableObjectsDropEnum == MovableObjectsDropEnum.DontDrop)
            {
                _movableObject.OnDragFinished(new DropInfo {Type = DropType.DontDrop});
                _isCheckDropTypeWorked = true;
                return true;
            }

            if (_movableObject.MovableObjectsDropEnum == MovableObjectsDropEnum.DestroyAfterTouchFinished)
            {
                _movableObject.OnDragFinished(new DropInfo{Type = DropType.DestroyAfterTouchFinished});
                _isCheckDropTypeWorked = true;
                return true;
            }
            
            return false;
        }

        private void NotifyDragDetectors(Vector2 screenPos)
        {
            IDragDetector newDragDetector = null;
            _sceneObjectUnder = CameraUtils.FindGameObjectUnder(Camera, screenPos, Layers.Drag.Mask);
            if (_sceneObjectUnder != null)
            {
                newDragDetector = _sceneObjectUnder.GetComponentInParent<IDragDetector>();
            }

            // Calls fire only when the detector changes: moving from slot A to empty space calls
            // OnDragAway on A once, and hovering over A sends nothing more.
            if (_lastDragDetector != newDragDetector)
            {
                if (_lastDragDetector != null)
                {
                    _lastDragDetector.OnDragAway(_movableObject);
                }

                _lastDragDetector = newDragDetector;

                if (newDragDetector != null)
                {
                    newDragDetector.OnDragOver(_movableObject);
                }
            }
        }

        private void MovableDragDetector(Vector2 screenPos)
        {
            MovableObject newMovableObject = null;
            var dragAboveMovableObject = _movableObject.GetComponent<IDragAboveMovableObject>();
            // This runs only for dragged objects with IDragAboveMovableObject, and it reuses the
            // Drag-layer hit from NotifyDragDetectors.
            if (dragAboveMovableObject == null)
            {
                return;
            }

            if (_sceneObjectUnder != null)
            {
                newMovableObject = _sceneObjectUnder.GetComponentInParent<MovableObject>();
            }

            if (_lastMovableObject != newMovableObject)
            {
                if (_lastMovableObject != null)
                {
                    dragAboveMovableObject.DragAboveMovableObjectFinished(_lastMovableObject);
                }
                _lastMovableObject = newMovableObject;
                if (newMovableObject != null)
                {
                    dragAboveMovableObject.DragAboveMovableObjectStarted(newMovableObject);
                }
            }
        }

        private bool CheckObjectDrop(IEnumerable<SceneObject> objects, AcceptInfo info, out SlotAcceptResult result)
        {
            result = SlotAcceptResult.None;
            // Hits are checked in the order given, and for each hit every detector in its parent
            // chain is asked; the first Accept, FakeAccept or InteractionAccept wins and sets
            // _landingPos.
            foreach (var gameObjectUnder in objects)
            {
                var dropDetectors = gameObjectUnder.GetComponentsInParent<IDropDetector>();
                if (dropDetectors == null)
                {
                    return false;
                }

                foreach (var dropDetector in dropDetectors)
                {
                    Vector3 landingPos;
                    var acceptResult = dropDetector.Accept(_movableObject, out landingPos, info);
                    if (acceptResult == SlotAcceptResult.Accept || acceptResult == SlotAcceptResult.FakeAccept || acceptResult == SlotAcceptResult.InteractionAccept)
                    {
                        result = acceptResult;
                        _landingPos = landingPos;
                        return true;
                    }
                }
            }
            return false;
        }

        public void ResetRotation(MovableObject mo)
        {
            ZoomHelper.ZoomInFinishedCallback -= ResetRotation;
                
            // An object that is still rotated when the zoom-in finishes is straightened and its
            // pivot is snapped to the finger's world point at drag depth.
            if (mo.transform.eulerAngles != Vector3.zero)
            {
                var worldPos = Camera.ScreenToWorldPoint(new Vector3(_screenTouchPos.x, _screenTouchPos.y, Config.DragDistance));

                mo.transform.eulerAngles = Vector3.zero;
                mo.transform.position = worldPos;
                // After the snap, worldPos equals the position, so the offset becomes zero and
                // later DragTo calls keep the pivot under the finger.
                _dragOffset = worldPos - mo.transform.position;
            }
        }
    }
}
