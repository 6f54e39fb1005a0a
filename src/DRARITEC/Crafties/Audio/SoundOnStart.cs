/*
 * Plays the chosen sound, following this object, from Start and stops it when the object is
 * destroyed; GetSound reports which sound is set.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Audio
{
    public class SoundOnStart : MonoBehaviour
    {
        [SerializeField]
        private Sound _sound = Sound.None;

        public void Start()
        {            
            _sound.Play(transform);
        }

        public void OnDestroy()
        {            
            _sound.Stop(transform);
        }

        public Sound GetSound()
        {
            return _sound;
        }
    }
}
