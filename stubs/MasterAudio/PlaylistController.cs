// Stand-in for MasterAudio's playlist player: no sound; keeps the current playlist, clip, pause and volume, and prints each change.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaylistController : MonoBehaviour
    {
        public string PlaylistName { get; private set; } = string.Empty;
        public AudioClip CurrentPlaylistClip { get; private set; }
        public bool IsPaused { get; private set; }
        public float PlaylistVolume { get; private set; } = 1f;

        public void ChangePlaylist(string playlistName, bool playFirstClip = true)
        {
            PlaylistName = playlistName;
            CurrentPlaylistClip = null;
            Debug.Log($"[MasterAudio] change playlist to {playlistName}");
            var playlist = MasterAudio.GrabPlaylist(playlistName);
            if (playFirstClip && playlist?.songs.Count > 0)
                Play(playlist.songs[0]);
        }

        internal void TriggerPlaylistClip(string clipName)
        {
            var clip = MasterAudio.GrabPlaylist(PlaylistName)?.songs.Find(s => s.name == clipName);
            if (clip == null)
                Debug.Log($"[MasterAudio] no clip {clipName} in playlist {PlaylistName}");
            else
                Play(clip);
        }

        /// <summary>
        /// No audio starts here. The clip stays current until another Play or StopPlaylist, whereas
        /// a real song ends after its length.
        /// </summary>
        private void Play(AudioClip clip)
        {
            CurrentPlaylistClip = clip;
            IsPaused = false;
            Debug.Log($"[MasterAudio] play playlist clip {clip.name}");
        }

        internal void StopPlaylist()
        {
            CurrentPlaylistClip = null;
            IsPaused = false;
            Debug.Log("[MasterAudio] stop playlists");
        }

        internal void PausePlaylist(bool pause)
        {
            IsPaused = pause;
            Debug.Log(pause ? "[MasterAudio] pause playlists" : "[MasterAudio] unpause playlists");
        }

        /// <summary>
        /// There is no sound to fade, so the volume takes the target at once.
        /// </summary>
        internal void FadeToVolume(float targetVolume, float fadeTime)
        {
            PlaylistVolume = targetVolume;
            Debug.Log($"[MasterAudio] fade playlists to volume {targetVolume} over {fadeTime}s");
        }
    }
}
