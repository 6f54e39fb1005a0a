/*
 * Checks two audio paths through a booted scene. Music and sound switched off through
 * AudioSettings are still off after Scene.Restart. MusicController.SwitchTo sets the
 * PlaylistController to a location's playlist when MasterAudio holds one by that name, and to
 * Default when it holds none. Playing a sound puts its key among MasterAudio's playing sounds.
 */
using DarkTonic.MasterAudio;
using DRARITEC.Crafties.Audio;
using UnityEngine;
using Xunit;
using AudioSettings = DRARITEC.Crafties.Audio.AudioSettings;

namespace Tests.Crafties.Audio
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, and these tests share EngineHost's
    /// static engine.
    /// </summary>
    [Collection("Engine")]
    public class AudioTests
    {
        public AudioTests()
        {
            // xUnit makes a new instance for each test, so each test starts from a freshly reset
            // engine.
            EngineHost.Reset();
        }

        [Fact]
        public void SettingsAreKeptAcrossARestart()
        {
            Scene.Boot();
            // Music is on after a fresh boot, so finding it off after the restart shows that the
            // change was stored.
            Assert.True(Scene.Container.Resolve<AudioSettings>().IsMusicOn());
            Scene.Container.Resolve<AudioSettings>().ChangeMusicSettings(false);
            Scene.Container.Resolve<AudioSettings>().ChangeSoundSetting(false);

            Scene.Restart();

            Assert.False(Scene.Container.Resolve<AudioSettings>().IsMusicOn());
            Assert.False(Scene.Container.Resolve<AudioSettings>().IsSoundOn());
        }

        [Fact]
        public void MusicPicksTheLocationsPlaylistAndSoundsReachMasterAudio()
        {
            Scene.Boot();
            var masterAudio = Object.FindObjectOfType<MasterAudio>();
            // Only LOC_Forest gets a playlist, which is why switching to LOC_Kitchen falls back to
            // Default.
            masterAudio.musicPlaylists.Add(new MasterAudio.Playlist { playlistName = "LOC_Forest" });
            var music = Scene.Container.Resolve<MusicController>();
            var playlist = Object.FindObjectOfType<PlaylistController>();

            music.SwitchTo("LOC_Forest");
            Assert.Equal("LOC_Forest", playlist.PlaylistName);
            music.SwitchTo("LOC_Kitchen");
            Assert.Equal("Default", playlist.PlaylistName);

            Sound.ItemDrop.Play();
            Assert.Contains(masterAudio.PlayingSounds, s => s.Key == "ItemDrop");
            Assert.False(Sound.ChickHatch.IsLoop());
        }
    }
}
