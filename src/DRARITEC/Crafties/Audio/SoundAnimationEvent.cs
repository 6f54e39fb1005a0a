/*
 * Animation event that plays a sound following the target object when it executes and stops the
 * sound on leave, but only if the sound loops. Sound, target, TimeToPlay and AnimationName are
 * serialized for editing. TimeToPlay and AnimationName are only exposed through properties; this
 * class does not read them itself.
 */
using DRARITEC.Crafties.Animation;
using UnityEngine;

namespace DRARITEC.Crafties.Audio
{
    public class SoundAnimationEvent : IAnimationEvent
    {
        [SerializeField]
        private GameObject _targetGameObject;

        [SerializeField]
        private Sound _sound = Sound.None;

        [SerializeField]
        private float _timeToPlay = 1f;

        [SerializeField]
        private string _animationName = string.Empty;

        public Sound Sound
        {
            get { return _sound; }
            set { _sound = value; }
        }

        public float TimeToPlay
        {
            get { return _timeToPlay; }
            set { _timeToPlay = value; }
        }

        public string AnimationName
        {
            get { return _animationName; }
            set { _animationName = value; }
        }

        public GameObject TargetGameObject
        {
            get { return _targetGameObject; }
            set { _targetGameObject = value; }
        }

        public void Enter()
        {
            
        }

        public void Execute()
        {
            _sound.Play(TargetGameObject.transform);
        }

        public void Leave()
        {
            StopSound();
        }

        private void StopSound()
        {
            // Sounds that do not loop are left to finish on their own.
            if (_sound.IsLoop())
            {
                _sound.Stop(TargetGameObject.transform);
            }
        }
    }
}
