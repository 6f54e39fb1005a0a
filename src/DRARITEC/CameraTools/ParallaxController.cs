/*
 * Tilts a transform from the device gyroscope while keeping it aimed at a fixed point, which gives
 * a parallax effect. Start records the starting local rotation and a target point TargetDistance
 * ahead of it. Each LateUpdate smooths the gyro attitude and turns the change since the previous
 * frame into a rotation applied on top of the current one. That rotation is then levelled and
 * given the starting pitch again. Finally the transform is moved back along its new forward so the
 * target stays at the same distance. The gyro is switched on and off with the component.
 */
using UnityEngine;

namespace DRARITEC.CameraTools
{
    public class ParallaxController : MonoBehaviour
    {
        [SerializeField]
        private float _maxAngle = 10.0f;

        [SerializeField]
        private float _targetDistance = 1.0f;
        
        [SerializeField]
        private bool _showGui;

        private bool _inited;
        /// <summary>
        /// Smoothed attitude from the previous frame; each frame's delta rotation is measured from
        /// it.
        /// </summary>
        private Quaternion _prev;
        /// <summary>
        /// Rotation taken in Start; the swing limit is measured from it and its pitch is imposed on
        /// every result.
        /// </summary>
        private Quaternion _start;
        /// <summary>
        /// Point in the parent's local space that the transform keeps facing at TargetDistance.
        /// </summary>
        private Vector3 _target;
        private Quaternion _currentAttitude;

        public float MaxAngle
        {
            get { return _maxAngle; } 
            set { _maxAngle = value; }
        }

        public bool ShowGui
        {
            get { return _showGui; }
            set { _showGui = value; }
        }

        public float TargetDistance
        {
            get { return _targetDistance; }
            set
            {
                _targetDistance = value;
                // The target is recomputed from the current pose, so changing the distance moves
                // the target, not the camera.
                UpdateTargetPos();
            }
        }

        public void Start()
        {
            _start = transform.localRotation;
            UpdateTargetPos();
        }

        public void OnEnable()
        {
            Input.gyro.enabled = true;
        }

        public void OnDisable()
        {
            Input.gyro.enabled = false;
        }
        
        public void LateUpdate()
        {
            Quaternion enuQuat = GetFilteredAttitude();

                 
            // Initialisation waits for a non-zero attitude; seeding _prev and _currentAttitude
            // with the same reading makes the first delta the identity.
            if (!_inited && Quaternion.Dot(enuQuat, enuQuat) > 0)
            {
                _prev = enuQuat;
                _currentAttitude = enuQuat;
                _inited = true;
            }

            if (_inited)
            {
                // Each frame closes 60% of the gap to the new reading, which damps jitter from the
                // gyro.
                _currentAttitude = Quaternion.Slerp(_currentAttitude, enuQuat, 0.6f);
                Quaternion quat = GetGyroDeltaQuaternion(_currentAttitude);
                Quaternion quatLockY = CreateLockYQuaternion(quat);
                Quaternion finalRotation = GetCameraRotation(quat, quatLockY);
            
                var currentAngle = Quaternion.Angle(_start, finalRotation);

                // Once the result would reach MaxAngle degrees from the start, the frame is
                // skipped and the last pose stays; _prev still advances below, so that motion is
                // dropped rather than applied later.
                if (currentAngle < _maxAngle)
                {
                    transform.localRotation = FixPitch(FixUpVector(finalRotation));
                    // Moves back from _target along the new forward by TargetDistance, keeping the
                    // target centred at a constant range.
                    transform.localPosition = _target - transform.parent.InverseTransformDirection(transform.forward) *
                                                        TargetDistance;
                }
            }            

            _prev = _currentAttitude;
        }

        public void OnDrawGizmosSelected()
        {
            Vector3 target = _target;
            Gizmos.color = Color.red;
            Gizmos.DrawLine(target + Vector3.right * 0.6f, target + Vector3.left * 0.6f);
            Gizmos.DrawLine(target + Vector3.up * 0.6f, target + Vector3.down * 0.6f);
            Gizmos.DrawLine(target + Vector3.forward * 0.6f, target + Vector3.back * 0.6f);
        }
        
        private Quaternion GetCameraRotation(Quaternion delta, Quaternion lockY)
        {
            return (transform.localRotation * delta) * lockY;              
        }

        /// <summary>
        /// Keeps only the forward direction and rebuilds the rotation around up, which removes
        /// roll.
        /// </summary>
        private static Quaternion FixUpVector(Quaternion quat)
        {
            var forward = quat*Vector3.forward;
            return Quaternion.LookRotation(forward, Vector3.up);
        }

        private Quaternion FixPitch(Quaternion quat)
        {
            // Pitch always comes from the start rotation, so only yaw follows the gyro.
            var pitch = _start.eulerAngles.x;
            var euler = quat.eulerAngles;
            euler.x = pitch;
            return Quaternion.Euler(euler);
        }

        private Quaternion GetGyroDeltaQuaternion(Quaternion attitude)
        {
            return Quaternion.Inverse(_prev)*attitude;
        }

        private Quaternion CreateLockYQuaternion(Quaternion q)
        {
            // For example, forward (0, 0.5, 0.87) is flattened to (0, 0, 0.87), which gives a
            // rotation of about 30 degrees down onto the horizontal plane.
            var from = q * Vector3.forward;
            var to = from;
            
            to.y = 0f;
            
            return Quaternion.FromToRotation(from, to);
        }

        private Quaternion GetFilteredAttitude()
        {
            return ConvertRotation(Input.gyro.attitude);
        }

        private static Quaternion ConvertRotation(Quaternion q)
        {
            // Negating z and w changes the handedness of the gyro attitude to match Unity's
            // left-handed frame.
            return new Quaternion(q.x, q.y, -q.z, -q.w);
        }

        private void UpdateTargetPos()
        {
            // Needs a parent transform; forward is converted into parent space because
            // localPosition is expressed there.
            _target = transform.localPosition + transform.parent.InverseTransformDirection(transform.forward)*TargetDistance;
        }
    }
}
