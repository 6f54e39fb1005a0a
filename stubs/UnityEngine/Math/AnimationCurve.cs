// Stands in for the Unity engine: AnimationCurve and Keyframe, Hermite curves of keyframes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public partial struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;
        private int m_TangentMode;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
            m_TangentMode = 0;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
            m_TangentMode = 0;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
        public int tangentMode { get { return m_TangentMode; } set { m_TangentMode = value; } }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        private readonly List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() { }

        public Keyframe[] keys
        {
            get { return _keys.ToArray(); }
            set
            {
                _keys.Clear();
                if (value != null) _keys.AddRange(value);
                _keys.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return _keys.Count; } }

        public Keyframe this[int index] { get { return _keys[index]; } }

        /// <summary>
        /// The weight argument is ignored in this stub, which always sets both tangents to the
        /// neighbour slope, unlike Unity, where the weight shapes the resulting tangents.
        /// </summary>
        public void SmoothTangents(int index, float weight)
        {
            // Interior keys get the slope through their neighbours, end keys the slope to their one neighbour.
            if (_keys.Count < 2) return;
            Keyframe prev = _keys[Math.Max(index - 1, 0)];
            Keyframe next = _keys[Math.Min(index + 1, _keys.Count - 1)];
            float dt = next.time - prev.time;
            float slope = dt != 0f ? (next.value - prev.value) / dt : 0f;
            Keyframe key = _keys[index];
            key.inTangent = slope;
            key.outTangent = slope;
            _keys[index] = key;
        }

        public float Evaluate(float time)
        {
            int count = _keys.Count;
            if (count == 0) return 0f;
            Keyframe first = _keys[0], last = _keys[count - 1];
            // This stub has no wrap modes, so outside the key range it always returns the first or
            // last key's value, unlike Unity, which follows the curve's preWrapMode and
            // postWrapMode.
            if (time <= first.time) return first.value;
            if (time >= last.time) return last.value;
            int i = 0;
            while (i < count - 2 && _keys[i + 1].time <= time) i++;
            Keyframe k0 = _keys[i], k1 = _keys[i + 1];
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float m0 = k0.outTangent * dt, m1 = k1.inTangent * dt;
            return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * m0 + (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * m1;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
    }
}
