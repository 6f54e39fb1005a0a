/*
 * Starts the Default playlist and switches playlists by scene name; Default is used when
 * MasterAudio has no playlist of that name. Fades take one second, and FadeIn returns to the
 * volume the playlist had at Start.
 */
using DarkTonic.MasterAudio;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Crafties.Audio
{
    public class MusicController : SceneObject
    {
        [SerializeField]
        private PlaylistController _playlistController;
        
        private float _playlistDefaultVolume;
                        
        [UnityDI.Dependency]
        public AudioSettings AudioSettings { private get; set; }

        public void Start()
        {
            _playlistController.StartPlaylist("Default");
            // Read after the playlist starts, so FadeIn can restore this level after FadeOut
            // brings it to zero.
            _playlistDefaultVolume = _playlistController._playlistVolume;
        }

        public void SwitchTo(string sceneName)
        {            
            var playlistName = MasterAudio.GrabPlaylist(sceneName, false) == null ?
                "Default" : sceneName;

            // The playlist is not restarted when it is already selected, so scenes that share
            // Default keep the music playing.
            if (_playlistController.PlaylistName != playlistName)
            {
                _playlistController.StartPlaylist(playlistName);
            }
        }

        public void FadeOut()
        {
            _playlistController.FadeToVolume(0f, 1f);            
        }

        public void FadeIn()
        {
            _playlistController.FadeToVolume(_playlistDefaultVolume, 1f);            
        }
    }
}
