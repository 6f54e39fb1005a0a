// Stands in for the Unity engine: Animator keeps its parameters and the state last played; Animation has no clips; neither plays anything.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4
    }

    public partial class AnimatorControllerParameter
    {
        public string name { get; set; }

        public AnimatorControllerParameterType type { get; set; }
    }

    public partial struct AnimatorStateInfo
    {
        internal string _fullPath;
        internal string _shortName;

        public int fullPathHash
        {
            get { return Animator.StringToHash(_fullPath ?? ""); }
        }

        public float normalizedTime { get; internal set; }

        public float length { get; internal set; }

        public float speed { get; internal set; }

        public bool IsName(string name)
        {
            return name == _fullPath || name == _shortName;
        }
    }

    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private string _state = "";
        private float _stateTime;

        public float speed { get; set; } = 1f;

        /// <summary>The length of every state, in seconds: there are no clips to measure.</summary>
        public float stateLength { get; set; } = 1f;

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                return _parameters.Select(p => new AnimatorControllerParameter
                {
                    name = p.Key,
                    type = p.Value is float ? AnimatorControllerParameterType.Float : p.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Bool
                }).ToArray();
            }
        }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        private T Get<T>(string name)
        {
            object value;
            return _parameters.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return Get<bool>(name);
        }

        public void SetFloat(string name, float value)
        {
            _parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return Get<float>(name);
        }

        /// <summary>
        /// The state changes at once here, unlike Unity, which applies Play on the next animator
        /// update; a name without a dot is put under Base Layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            _state = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
            _stateTime = normalizedTime * stateLength;
        }

        /// <summary>
        /// Always false in this stub; Unity returns true while a transition is blending two states.
        /// </summary>
        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo
            {
                _fullPath = _state,
                _shortName = _state.Substring(_state.LastIndexOf('.') + 1),
                normalizedTime = stateLength > 0f ? _stateTime / stateLength : 0f,
                length = stateLength,
                speed = speed
            };
        }

        public void Update(float deltaTime)
        {
            _stateTime += deltaTime * speed;
        }

        internal override void EngineUpdate()
        {
            Update(Time.deltaTime);
        }
    }

    public partial class AnimationState
    {
        public string name { get; set; }

        public bool enabled { get; set; }

        public float weight { get; set; }

        public float time { get; set; }

        public float speed { get; set; } = 1f;

        public float length { get; set; } = 1f;

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    /// <summary>The legacy Animation: the engine has no clips, so it holds no states and plays nothing.</summary>
    public partial class Animation : Behaviour
    {
        /// <summary>
        /// Always null here, and Play always returns false, unlike Unity, which returns the state
        /// of a clip the component holds and plays that clip.
        /// </summary>
        public AnimationState this[string name]
        {
            get { return null; }
        }

        public bool Play(string animation)
        {
            return false;
        }

        public void Sample()
        {
        }
    }
}
