/*
 * Plays the chosen sound, following this object, when the component is enabled and stops it when
 * disabled. A looping sound therefore lasts exactly as long as the component is active.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Audio
{
    public class SoundBetweenEnableAndDisable : MonoBehaviour
    {
        [SerializeField]
        private Sound _sound = Sound.None;

        public void OnEnable()
        {
            _sound.Play(transform);
        }

        public void OnDisable()
        {
            _sound.Stop(transform);
        }
    }
}
