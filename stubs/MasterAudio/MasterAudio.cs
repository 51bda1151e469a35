// Stand-in for MasterAudio: no sound; prints what the code asks and keeps the playlists and volume the code reads back.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// Placed in the scene by the host; the static calls find it and its one PlaylistController.
    /// </summary>
    public class MasterAudio : MonoBehaviour
    {
        public class Playlist
        {
            public string playlistName;
            public bool fadeInFirstSong;
            public bool fadeOutLastSong;
            public List<AudioClip> songs = new List<AudioClip>();
        }

        public List<Playlist> musicPlaylists = new List<Playlist>();
        public float playlistMasterVolume = 1f;
        /// <summary>MasterAudio's "persist across scenes": the first one survives loads (with its controller) and later copies remove themselves.</summary>
        public bool persistBetweenScenes;

        private void Awake()
        {
            if (!persistBetweenScenes) return;
            if (Instance != null && Instance != this) { Destroy(gameObject); return; }
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private static MasterAudio _instance;
        private static PlaylistController _controller;

        private static MasterAudio Instance => _instance ? _instance : (_instance = FindObjectOfType<MasterAudio>());

        public static PlaylistController OnlyPlaylistController =>
            _controller ? _controller : (_controller = FindObjectOfType<PlaylistController>());

        public static float PlaylistMasterVolume
        {
            get { return Instance.playlistMasterVolume; }
            set
            {
                Instance.playlistMasterVolume = value;
                Debug.Log($"[MasterAudio] playlist master volume {value}");
            }
        }

        internal static Playlist GrabPlaylist(string playlistName) =>
            Instance.musicPlaylists.Find(p => p.playlistName == playlistName);

        /// <summary>
        /// Nothing is played and the result is always true. MasterAudio returns false when no sound
        /// played.
        /// </summary>
        public static bool PlaySoundAndForget(string sType)
        {
            Debug.Log($"[MasterAudio] play sound {sType}");
            return true;
        }

        public static void CreatePlaylist(Playlist playlist, bool errorOnDuplicate)
        {
            if (GrabPlaylist(playlist.playlistName) != null)
            {
                if (errorOnDuplicate)
                    Debug.LogError($"[MasterAudio] playlist {playlist.playlistName} already exists");
                return;
            }
            Instance.musicPlaylists.Add(playlist);
            Debug.Log($"[MasterAudio] create playlist {playlist.playlistName}");
        }

        /// <summary>
        /// The loopSong, pitch and volume arguments are ignored. Only the clip is added.
        /// </summary>
        public static void AddSongToPlaylist(string playlistName, AudioClip song, bool loopSong = false, float pitch = 1f, float volume = 1f)
        {
            GrabPlaylist(playlistName).songs.Add(song);
            Debug.Log($"[MasterAudio] add song {song.name} to playlist {playlistName}");
        }

        /// <summary>
        /// Only the one PlaylistController found in the scene is faded. MasterAudio fades every
        /// active playlist controller.
        /// </summary>
        public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime) =>
            OnlyPlaylistController.FadeToVolume(targetVolume, fadeTime);

        public static void TriggerPlaylistClip(string clipName) => OnlyPlaylistController.TriggerPlaylistClip(clipName);

        public static void StartPlaylist(string playlistName) => OnlyPlaylistController.ChangePlaylist(playlistName);

        public static void StopAllPlaylists() => OnlyPlaylistController.StopPlaylist();

        public static void PauseAllPlaylists() => OnlyPlaylistController.PausePlaylist(true);

        public static void UnpauseAllPlaylists() => OnlyPlaylistController.PausePlaylist(false);
    }
}
