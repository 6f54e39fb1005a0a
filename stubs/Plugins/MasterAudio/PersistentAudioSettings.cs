// Stands in for Dark Tonic's MasterAudio: the mute settings, kept in PlayerPrefs (null until set).
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class PersistentAudioSettings
    {
        private const string MusicMutedKey = "MasterAudio.MusicMuted";
        private const string MixerMutedKey = "MasterAudio.MixerMuted";

        public static bool? MusicMuted
        {
            get { return GetBool(MusicMutedKey); }
            set { SetBool(MusicMutedKey, value); }
        }

        public static bool? MixerMuted
        {
            get { return GetBool(MixerMutedKey); }
            set { SetBool(MixerMutedKey, value); }
        }

        private static bool? GetBool(string key)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : (bool?)null;
        }

        private static void SetBool(string key, bool? value)
        {
            PlayerPrefs.SetInt(key, value.Value ? 1 : 0);
        }
    }
}
