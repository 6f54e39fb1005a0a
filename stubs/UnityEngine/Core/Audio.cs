// Stands in for the Unity engine: audio and particles, which keep their values and play nothing.
namespace UnityEngine
{
    public partial class AudioClip : Object
    {
        public float length { get; set; }
    }

    public partial class ParticleSystem : Component
    {
        private bool _playing;

        public bool isPlaying
        {
            get { return _playing; }
        }

        public bool loop { get; set; }

        public float duration { get; set; } = 1f;

        public float startDelay { get; set; }

        public float time { get; set; }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            _playing = true;
            _startedAt = Time.time;
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            _playing = false;
        }

        public void Pause()
        {
            _playing = false;
        }

        public void Clear()
        {
        }

        private float _startedAt;

        /// <summary>A system is alive while it plays: looping, or within its duration.</summary>
        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            return _playing && (loop || Time.time - _startedAt < startDelay + duration);
        }
    }
}
