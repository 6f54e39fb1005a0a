using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils
{
    /// <summary>
    /// Polls the current state of an Animator's base layer and fires the handlers registered
    /// under the state's full path, such as "Base Layer.Idle": on entering it, on leaving it,
    /// on every Update while in it, and once a visit when its normalized time reaches a point.
    /// </summary>
    public class AnimatorStateHandler
    {
        private class TimedHandler
        {
            public int State;
            public float NormalizedTime;
            public Action Action;
        }

        private readonly Dictionary<int, Action> _enterHandlers = new Dictionary<int, Action>();
        private readonly Dictionary<int, Action> _leaveHandlers = new Dictionary<int, Action>();
        private readonly Dictionary<int, Action> _tickHandlers = new Dictionary<int, Action>();
        private readonly List<TimedHandler> _timedHandlers = new List<TimedHandler>();

        // full path hash of the state seen by the last Update; 0 before the first one
        private int _state;
        private float _normalizedTime;

        public AnimatorStateHandler(Animator animator)
        {
            Animator = animator;
        }

        public Animator Animator { get; private set; }

        /// <summary>
        /// The Animator's bool parameter of that name.
        /// </summary>
        public bool this[string parameter]
        {
            get { return Animator.GetBool(parameter); }
            set { Animator.SetBool(parameter, value); }
        }

        public void AddEnterHandler(string state, Action handler)
        {
            Add(_enterHandlers, state, handler);
        }

        public void AddLeaveHandler(string state, Action handler)
        {
            Add(_leaveHandlers, state, handler);
        }

        public void AddHandlerEveryTick(string state, Action handler)
        {
            Add(_tickHandlers, state, handler);
        }

        /// <summary>
        /// Fires once each time the state is visited, on the Update where its normalized time
        /// first reaches normalizedTime (0 fires on entering).
        /// </summary>
        public void AddHandler(string state, Action handler, float normalizedTime)
        {
            _timedHandlers.Add(new TimedHandler { State = Animator.StringToHash(state), NormalizedTime = normalizedTime, Action = handler });
        }

        public void RemoveEnterHandler(string state, Action handler)
        {
            Remove(_enterHandlers, state, handler);
        }

        public void RemoveLeaveHandler(string state, Action handler)
        {
            Remove(_leaveHandlers, state, handler);
        }

        /// <summary>
        /// Call once a frame. On a change of state the leave handlers of the old one fire before
        /// the enter handlers of the new one; then the tick and timed handlers of the current one.
        /// </summary>
        public void Update()
        {
            var info = Animator.GetCurrentAnimatorStateInfo(0);
            var previousTime = _normalizedTime;

            if (info.fullPathHash != _state)
            {
                var left = _state;
                _state = info.fullPathHash;
                previousTime = float.NegativeInfinity;
                Fire(_leaveHandlers, left);
                Fire(_enterHandlers, _state);
            }

            _normalizedTime = info.normalizedTime;
            Fire(_tickHandlers, _state);

            for (int i = 0; i < _timedHandlers.Count; i++)
            {
                var timed = _timedHandlers[i];
                if (timed.State == _state && previousTime < timed.NormalizedTime && _normalizedTime >= timed.NormalizedTime)
                {
                    timed.Action();
                }
            }
        }

        private static void Add(Dictionary<int, Action> handlers, string state, Action handler)
        {
            Action existing;
            var key = Animator.StringToHash(state);
            handlers.TryGetValue(key, out existing);
            handlers[key] = existing + handler;
        }

        private static void Remove(Dictionary<int, Action> handlers, string state, Action handler)
        {
            Action existing;
            var key = Animator.StringToHash(state);
            if (handlers.TryGetValue(key, out existing))
            {
                handlers[key] = existing - handler;
            }
        }

        private static void Fire(Dictionary<int, Action> handlers, int state)
        {
            Action handler;
            if (handlers.TryGetValue(state, out handler) && handler != null)
            {
                handler();
            }
        }
    }
}
