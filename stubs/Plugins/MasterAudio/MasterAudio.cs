// Stands in for Dark Tonic's MasterAudio: plays nothing, keeps and prints what plays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        [Serializable]
        public class Playlist
        {
            public string playlistName;
        }

        public List<Playlist> musicPlaylists = new List<Playlist>();

        /// <summary>The sound groups playing, with the transform each follows (null for none), until stopped.</summary>
        public readonly List<KeyValuePair<string, Transform>> PlayingSounds = new List<KeyValuePair<string, Transform>>();

        private static MasterAudio _instance;

        public static MasterAudio SafeInstance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<MasterAudio>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Volume and pitch are ignored, and the sound is listed at once with its delay only
        /// printed, whereas MasterAudio plays it at that volume and pitch after the delay.
        /// </summary>
        public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            return Play(sType, null, delaySoundTime);
        }

        public static bool PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            return Play(sType, sourceTrans, delaySoundTime);
        }

        public static void StopSoundGroupOfTransform(Transform sourceTrans, string sType)
        {
            var instance = SafeInstance;
            if (instance.PlayingSounds.RemoveAll(s => s.Key == sType && s.Value == sourceTrans) > 0)
            {
                Debug.Log("MasterAudio stop: " + sType + " on " + sourceTrans.name);
            }
        }

        /// <summary>The group is the child of that name under the MasterAudio object.</summary>
        public static MasterAudioGroup GrabGroup(string sType, bool logIfMissing = true)
        {
            var instance = SafeInstance;
            var child = instance == null ? null : instance.transform.Find(sType);
            var group = child == null ? null : child.GetComponent<MasterAudioGroup>();
            if (group == null && logIfMissing)
            {
                Debug.LogError("MasterAudio: no sound group '" + sType + "'");
            }
            return group;
        }

        public static Playlist GrabPlaylist(string playlistName, bool logErrorIfNotFound = true)
        {
            var instance = SafeInstance;
            var playlist = instance == null ? null : instance.musicPlaylists.Find(p => p.playlistName == playlistName);
            if (playlist == null && logErrorIfNotFound)
            {
                Debug.LogError("MasterAudio: no playlist '" + playlistName + "'");
            }
            return playlist;
        }

        private static bool Play(string sType, Transform sourceTrans, float delaySoundTime)
        {
            var instance = SafeInstance;
            if (instance == null)
            {
                return false;
            }
            // Entries stay listed until StopSoundGroupOfTransform removes them, since nothing here
            // ever finishes playing; MasterAudio sounds end by themselves when their clips run
            // out.
            instance.PlayingSounds.Add(new KeyValuePair<string, Transform>(sType, sourceTrans));
            Debug.Log("MasterAudio play: " + sType + (sourceTrans != null ? " on " + sourceTrans.name : "") + (delaySoundTime > 0f ? " after " + delaySoundTime + " s" : ""));
            return true;
        }
    }
}
