/*
 * Maps the Sound enum to MasterAudio sound groups by enum name; Sound.None turns every call into a
 * no-op. Sounds can play globally, after a delay, or in 3D following a transform, and can be
 * stopped per transform.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace DRARITEC.Crafties.Audio
{
    public static class SoundExtensions
    {
        public static void Play(this Sound sound)
        {
            if (sound == Sound.None) return;
            
            MasterAudio.PlaySoundAndForget(sound.ToString());
        }

        public static void PlayWithDelay(this Sound sound, float delay)
        {
            if (sound == Sound.None) return;

            MasterAudio.PlaySoundAndForget(sound.ToString(), 1f, null, delay);
        }

        public static void Play(this Sound sound, Transform transform)
        {
            if (sound == Sound.None) return;
            
            MasterAudio.PlaySound3DFollowTransformAndForget(sound.ToString(), transform);
        }

        public static void Stop(this Sound sound, Transform transform)
        {
            if (sound == Sound.None) return;
            
            // Stopping is skipped when no MasterAudio instance exists, for example during
            // teardown.
            if (MasterAudio.SafeInstance == null) return;
            
            MasterAudio.StopSoundGroupOfTransform(transform, sound.ToString());
        }

        public static bool IsLoop(this Sound sound)
        {
            if (sound == Sound.None) return false;            
            
            var group = MasterAudio.GrabGroup(sound.ToString(), true);
            
            // A group counts as looping when it chains variations in a loop or when any one
            // variation loops its clip.
            return group.curVariationMode == MasterAudioGroup.VariationMode.LoopedChain ||
                   group.groupVariations.Any(v => v.AudioLoops);
        }        
    }
}
