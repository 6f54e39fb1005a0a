// Stands in for DOTween (DG.Tweening): a tween of one transform value, advanced each frame by the updater.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only three of DOTween's eases are defined in this stub.
    /// </summary>
    public enum Ease
    {
        Unset,
        OutQuint,
        InOutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        private readonly Transform _target;
        private readonly Func<Vector3> _getter;
        private readonly Action<Vector3> _setter;
        private readonly Vector3 _endValue;
        private readonly float _duration;
        private readonly bool _isRotation;
        private Vector3 _from;
        private Vector3 _to;
        private bool _started;
        private float _elapsed;
        private float _delay;
        private int _loops = 1;
        private LoopType _loopType;
        private bool _isRelative;
        private Ease _ease;
        private AnimationCurve _curve;
        private TweenCallback _onComplete;

        internal Tweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool isRotation = false)
        {
            _target = target;
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _duration = duration;
            _isRotation = isRotation;
            DOTweenComponent.Add(this);
        }

        internal Transform Target
        {
            get { return _target; }
        }

        internal bool IsActive { get; private set; } = true;

        public Tweener SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        public Tweener SetEase(AnimationCurve animCurve)
        {
            _curve = animCurve;
            return this;
        }

        public Tweener SetLoops(int loops)
        {
            _loops = loops;
            return this;
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            _loops = loops;
            _loopType = loopType;
            return this;
        }

        public Tweener SetRelative(bool isRelative)
        {
            _isRelative = isRelative;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            _delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        // Start values are taken when the tween starts, after its delay, so later SetRelative calls count.
        private void Startup()
        {
            _started = true;
            _from = _getter();
            if (_isRelative)
            {
                _to = _from + _endValue;
            }
            else if (_isRotation)
            {
                _to = _from + new Vector3(Mathf.DeltaAngle(_from.x, _endValue.x), Mathf.DeltaAngle(_from.y, _endValue.y), Mathf.DeltaAngle(_from.z, _endValue.z));
            }
            else
            {
                _to = _endValue;
            }
        }

        internal void Update(float deltaTime)
        {
            _elapsed += deltaTime;
            var position = _elapsed - _delay;
            if (position < 0)
            {
                return;
            }
            if (!_started)
            {
                Startup();
            }
            if (_loops >= 0 && position >= _loops * _duration)
            {
                Complete();
                return;
            }
            var loop = Mathf.FloorToInt(position / _duration);
            var t = (position - loop * _duration) / _duration;
            Apply(_loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
        }

        /// <summary>
        /// A tween with negative (infinite) loops is completed and killed here as well, while
        /// DOTween's Complete has no effect on tweens with infinite loops.
        /// </summary>
        internal void Complete()
        {
            if (!_started)
            {
                Startup();
            }
            Apply(_loopType == LoopType.Yoyo && _loops > 0 && _loops % 2 == 0 ? 0 : 1);
            Kill();
            if (_onComplete != null)
            {
                _onComplete();
            }
        }

        internal void Kill()
        {
            IsActive = false;
        }

        private void Apply(float t)
        {
            _setter(Vector3.LerpUnclamped(_from, _to, Evaluate(t)));
        }

        private float Evaluate(float t)
        {
            if (_curve != null)
            {
                return _curve.Evaluate(t * _curve[_curve.length - 1].time);
            }
            switch (_ease)
            {
                case Ease.OutQuint:
                    return 1 - Mathf.Pow(1 - t, 5);
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    const float period = 0.45f;
                    var wave = Mathf.Sin((t * 2 - 1 - period / 4) * 2 * Mathf.PI / period);
                    return t < 0.5f
                        ? -0.5f * Mathf.Pow(2, 10 * (t * 2 - 1)) * wave
                        : 0.5f * Mathf.Pow(2, -10 * (t * 2 - 1)) * wave + 1;
                default:
                    // Tweens with no ease set run on DOTween's default ease, OutQuad.
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }
}
