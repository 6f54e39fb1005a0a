using UnityEngine;
using Touch = DRARITEC.Crafties.UserInput.Touch;

namespace DRARITEC.Crafties.CameraControllers
{
    /// <summary>
    /// Scrolls the location sideways by moving its own transform, which carries the camera.
    /// Its position is the scroll position that the saved state keeps.
    /// </summary>
    public class ScrollController : MonoBehaviour
    {
        [SerializeField]
        private float _minX = -10f;

        [SerializeField]
        private float _maxX = 10f;

        /// <summary>World units scrolled per screen pixel the finger moves.</summary>
        [SerializeField]
        private float _unitsPerPixel = 0.02f;

        /// <summary>Pixels a new swipe must move before the location starts to scroll.</summary>
        [SerializeField]
        private float _threshold = 10f;

        /// <summary>Pixels from a screen edge within which a dragged item scrolls the location.</summary>
        [SerializeField]
        private float _borderWidth = 60f;

        /// <summary>World units per second scrolled while a dragged item is at a screen edge.</summary>
        [SerializeField]
        private float _borderSpeed = 5f;

        private bool _threshHolder = true;
        private float _heldDelta;

        /// <summary>
        /// Set when a touch ends: the next swipe is held until it passes the threshold.
        /// </summary>
        public bool ThreshHolder
        {
            set
            {
                _threshHolder = value;
                _heldDelta = 0f;
            }
        }

        public void Scroll(Touch touch)
        {
            var delta = touch.DeltaPosition.x;
            if (_threshHolder)
            {
                _heldDelta += delta;
                if (Mathf.Abs(_heldDelta) < _threshold)
                {
                    return;
                }
                _threshHolder = false;
                delta = _heldDelta;
            }

            Move(-delta * _unitsPerPixel);
        }

        public bool ScrollOnDragToBorder(Vector2 position)
        {
            if (position.x < _borderWidth)
            {
                return Move(-_borderSpeed * Time.deltaTime);
            }
            if (position.x > Screen.width - _borderWidth)
            {
                return Move(_borderSpeed * Time.deltaTime);
            }
            return false;
        }

        private bool Move(float deltaX)
        {
            var position = transform.position;
            var x = Mathf.Clamp(position.x + deltaX, _minX, _maxX);
            if (x == position.x)
            {
                return false;
            }

            transform.position = new Vector3(x, position.y, position.z);
            return true;
        }
    }
}
