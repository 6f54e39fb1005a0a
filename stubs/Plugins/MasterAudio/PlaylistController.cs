// Stands in for Dark Tonic's MasterAudio: the music player, which keeps the playlist and volume it is given.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaylistController : MonoBehaviour
    {
        public float _playlistVolume = 1f;

        public string PlaylistName { get; private set; }

        /// <summary>The volume the last fade went to.</summary>
        public float PlaylistVolume { get; private set; }

        public void StartPlaylist(string playlistName)
        {
            if (MasterAudio.GrabPlaylist(playlistName) == null)
            {
                return;
            }
            PlaylistName = playlistName;
            PlaylistVolume = _playlistVolume;
            Debug.Log("MasterAudio playlist: " + playlistName);
        }

        public void FadeToVolume(float targetVolume, float fadeTime)
        {
            PlaylistVolume = targetVolume;
            Debug.Log("MasterAudio music volume: " + targetVolume + " over " + fadeTime + " s");
        }
    }
}
