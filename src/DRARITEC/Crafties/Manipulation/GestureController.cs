/*
 * Turns the first touch into either a scroll or a select, drag and drop of a scene object, driving
 * an ObjectManipulator and the ScrollController. OnPress (or TransmitMovableObjectFromNGUI) opens
 * a touch, then Update polls InputController each frame. The first frame of a touch creates a
 * manipulator and tries to select, later frames scroll or drag, and a frame with no touch finishes
 * the gesture. Finishing handles taps, drops onto the character panel and normal drops in that
 * order. The flags _touchStarted, _processTouch, _dragStarted and _isSwipe carry the gesture state
 * between frames.
 */
using System;
using System.Linq;
using DG.Tweening;
using DRARITEC.Crafties.Animation;
using DRARITEC.Crafties.CameraControllers;
using DRARITEC.Crafties.Manipulation;
using DRARITEC.Crafties.Manipulation.Controllers;
using DRARITEC.Crafties.Manipulation.Drag;
using DRARITEC.Crafties.Manipulation.Drop;
using DRARITEC.Crafties.Manipulation.Generators;
using DRARITEC.Crafties.Manipulation.Routers;
using DRARITEC.Crafties.Manipulation.Surface;
using DRARITEC.Crafties.Manipulation.Tap;
using DRARITEC.Crafties.UI;
using DRARITEC.Crafties.UserInput;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Touch = DRARITEC.Crafties.UserInput.Touch;

namespace DRARITEC.Crafties.Manipulation
{
    public class GestureController : SceneObject
    {
        /// <summary>
        /// Longest press, in milliseconds, that IsTap still counts as a tap.
        /// </summary>
        private const int ActivateTimeout = 1000;

        private const float ThresholdCm = 0.1f;
        private const float CmPerInch = 2.54f;
        /// <summary>
        /// 0.1 cm is about 0.0394 inch; CalcTouchThreshold turns this into pixels with the screen
        /// dpi.
        /// </summary>
        private const float ThresholdInches = ThresholdCm / CmPerInch;

        [Dependency]
        public IInputController InputController { private get; set; }

        [Dependency]
        public ObjectManipulatorFactory ManipulatorFactory { private get; set; }

        [Dependency]
        public ScrollController ScrollController { private get; set; }

        [Dependency]
        public UIController UiController { private get; set; }

        /// <summary>
        /// Manipulator for the current gesture, obtained from the factory at each touch start and
        /// exposed through GetManipulator.
        /// </summary>
        private ObjectManipulator _manipulator;

        private DateTime _touchTime;

        private Vector2 _touchPos;
        /// <summary>
        /// Set on the first continued frame that has a selected object and cleared when the touch
        /// finishes; it decides between StopDrag and InterruptDrag and makes IsTap fail.
        /// </summary>
        private bool _dragStarted = false;
        private bool _touchStarted = false;
        /// <summary>
        /// Set when an unselected touch moves faster than the threshold in one frame, which stops
        /// the touch from counting as a tap.
        /// </summary>
        private bool _isSwipe = false;
        private float _touchThreshold;
        /// <summary>
        /// Gate for Update: opened by OnPress or a UI handover and closed when the touch ends.
        /// </summary>
        private bool _processTouch = false;

        /// <summary>
        /// Set when a scene switch starts; nothing in this class clears it, so every later touch is
        /// ignored.
        /// </summary>
        private bool _blockAllTouches;

        public void Start()
        {
            UiController.OnSceneSwitchStarted += OnSceneSwitchStarted;
            UICamera.fallThrough = gameObject; // Для дропа на персонажи
            // Computed once here, so the squared pixel threshold follows the dpi reported at
            // start.
            _touchThreshold = CalcTouchThreshold();
        }

        private void OnOnShowedPurchasePopup()
        {
            if (_manipulator != null)
            {
                ScrollController.ThreshHolder = true;
                OnTouchFinish();
                _touchStarted = false;
                _processTouch = false;
            }
        }

        /// <summary>
        /// An active gesture is finished first so a held object is dropped before touches are
        /// blocked.
        /// </summary>
        private void OnSceneSwitchStarted()
        {
            if (_touchStarted)
            {
                OnTouchFinish();
            }

            _blockAllTouches = true;
            _touchStarted = false;
        }

        /// <summary>
        /// Release events are ignored; Update notices the end of a touch when no touches remain.
        /// </summary>
        public void OnPress(bool pressed)
        {
            if (pressed)
            {
                _processTouch = true;
            }
        }

        public void Update()
        {
            if (_processTouch && !_blockAllTouches)
            {
                // Only the first touch is used; extra fingers are ignored.
                var touch = InputController.Touches.FirstOrDefault();

                // The touch has ended: ThreshHolder is set on the scroller, then the drop or tap
                // is resolved and the gesture state is cleared.
                if (touch == null && _touchStarted)
                {
                    ScrollController.ThreshHolder = true;
                    OnTouchFinish();
                    _touchStarted = false;
                    _processTouch = false;
                }
                else if (touch != null && touch.TouchFirstFrame && !_touchStarted)
                {
                    _manipulator = ManipulatorFactory.CreateManipulator();
                    _touchStarted = true;
                    _isSwipe = false;
                    OnTouchStart(touch);
                }
                else if (touch != null)
                {
                    OnTouchContinue(touch);
                }
            }
        }

        private void OnTouchStart(Touch touch)
        {
            _manipulator.TryToSelectObjectAt(touch.Position);
            _touchPos = touch.Position;
            _touchTime = DateTime.Now;
        }

        /// <summary>
        /// Opens a gesture for an object handed over from the UI, selecting it without the smooth
        /// zoom and skipping the first-frame branch of Update.
        /// </summary>
        public void TransmitMovableObjectFromNGUI(MovableObject movableObject)
        {
            _processTouch = true;
            _touchStarted = true;

            var touch = InputController.Touches.FirstOrDefault();
            _touchPos = touch.Position;
            _touchTime = DateTime.Now;
            _manipulator = ManipulatorFactory.CreateManipulator();
            _manipulator.ForceSelect(movableObject, _touchPos);
        }

        public ObjectManipulator GetManipulator()
        {
            return _manipulator;
        }

        private void OnTouchFinish()
        {
            CharacterPanelPopup inventory = UiController.GetComponentInChildren<CharacterPanelPopup>();
            
            // The && order means TryToTap only runs for short, non-swipe, non-drag touches; the
            // panel closes only when that tap hit nothing tappable.
            if (!_isSwipe && IsTap() && !_manipulator.TryToTap(_touchPos) && inventory != null)
            {
                inventory.Close();
            }

            if (_manipulator.ObjectSelected)
            {
                // The finger was released over the character panel, so the selected object is
                // offered to it instead of being dropped into the scene.
                if (inventory != null && UICamera.hoveredObject != gameObject && 
                    UICamera.hoveredObject.GetComponentInParent<CharacterPanelPopup>() == inventory)
                {
                    bool transmitted = inventory.TryToTransmitMovableObjectFromGame(_manipulator.MovableObjectSelected);
                    if (_dragStarted)
                    {
                        // A refused handover is reported as NotFound, which lets the manipulator
                        // send the object back to its slot.
                        _manipulator.InterruptDrag(transmitted ? DropType.Drop :DropType.NotFound);
                    }
                    _dragStarted = false;
                    _manipulator.Deselect(transmitted);
                }
                else
                {
                    if (_dragStarted)
                    {
                        _manipulator.StopDrag();
                        _dragStarted = false;
                    }
                    _manipulator.Deselect(false);
                }
            }
        }

        private void OnTouchContinue(Touch touch)
        {
            if (!_manipulator.ObjectSelected)
            {
                ScrollController.Scroll(touch);

                // With 160 dpi the threshold is about 6.3 px, squared about 39.7, so a frame delta
                // of (5,5) with squared length 50 marks a swipe.
                if (touch.DeltaPosition.sqrMagnitude > _touchThreshold)
                {
                    _isSwipe = true;
                }

                return;
            }

            if (!_dragStarted)
            {
                _manipulator.StartDrag();
                _dragStarted = true;
            }

            if (_dragStarted)
            {
                var wasMoved = touch.DeltaPosition != Vector2.zero;
                // |= always evaluates the right side, so border scrolling runs even when the
                // finger is still, and its true result forces DragTo so the object follows the
                // moved camera.
                wasMoved |= ScrollController.ScrollOnDragToBorder(touch.Position);
                
                if (wasMoved)
                {
                    _manipulator.DragTo(touch.Position);
                }
            }
        }

        private bool IsTap()
        {
            return (DateTime.Now - _touchTime).TotalMilliseconds < ActivateTimeout && !_dragStarted;
        }

        private float CalcTouchThreshold()
        {
            // When the dpi is reported below 1, the fallback of 9 equals a squared delta of 3
            // pixels.
            if (Screen.dpi < 1)
            {
                return 9f;
            }
            var threshold = ThresholdInches * Screen.dpi;
            return threshold * threshold;
        }

        public void OnDestroy()
        {
        }
    }
}
