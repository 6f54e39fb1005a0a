/*
 * Reads and writes MasterAudio's persisted music and sound mute flags, converting between "on"
 * booleans and nullable "muted" values.
 */
using DarkTonic.MasterAudio;
using DRARITEC.Crafties.State;

namespace DRARITEC.Crafties.Audio
{
    public class AudioSettings
    {
        public bool IsMusicOn()
        {
            // Пока настройка не сохранена, музыка считается включённой
            return PersistentAudioSettings.MusicMuted == false || PersistentAudioSettings.MusicMuted == null;            
        }

        public bool IsSoundOn()
        {
            // For sound effects too, a mixer mute that was never set counts as on.
            return PersistentAudioSettings.MixerMuted == false || PersistentAudioSettings.MixerMuted == null;
        }

        public void ChangeMusicSettings(bool enabled)
        {
            // The persisted flag means muted, so the inverse of enabled is stored.
            PersistentAudioSettings.MusicMuted = !enabled;            
        }

        public void ChangeSoundSetting(bool enabled)
        {
            PersistentAudioSettings.MixerMuted = !enabled;
        }
    }
}
