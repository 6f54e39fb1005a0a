/*
 * Plays a non-positional sound, Tap by default, on every OnClick call; the write-only Sound
 * property can replace it.
 */
using UnityEngine;

namespace DRARITEC.Crafties.Audio
{
    public class TapSound : MonoBehaviour
    {
        [SerializeField]
        private Sound _sound = Sound.Tap;

        public Sound Sound
        {
            set { _sound = value; }
        }

        public void OnClick()
        {
            _sound.Play();                   
        }
    }
}
