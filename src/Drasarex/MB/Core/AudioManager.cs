/*
 * Wraps MasterAudio as a single persistent instance. On the first Awake it builds one named music
 * playlist holding every track and preview clip from the track asset, then stops all playlists so
 * no music starts on its own. Sound and combo methods play the MasterAudio sound group named after
 * the enum value, but only when the player's sound setting is on. Music methods fade all playlists
 * and trigger clips by their AudioClip name. The ids in tracksInPlaylist let UpdatePlaylistClips
 * run again without adding any song twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using Drasarex.MB.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Drasarex.MB.Core
{
    public class AudioManager : MonoBehaviour
    {
        /// <summary>
        /// Name of the one playlist that is created, filled, started and compared against the
        /// controller's current playlist.
        /// </summary>
        private string _musicPlaylistName = "musicPlaylist";

        public static AudioManager Instance { get; private set; }
        /// <summary>
        /// Ids of tracks already added. AddSongToPlaylist checks this list, so repeated
        /// UpdatePlaylistClips calls add each track, and its preview, only once.
        /// </summary>
        private List<int> tracksInPlaylist = new List<int>();
        
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                InitMusicPlaylist();
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // A duplicate from a later scene destroys its own object, so the kept instance
                // stays Instance.
                Destroy(gameObject);
            }
        }

        private void InitMusicPlaylist()
        {
            // When the controller already holds this playlist, setup is skipped so the playlist is
            // not created a second time.
            if (MasterAudio.OnlyPlaylistController.PlaylistName.Equals(_musicPlaylistName))
                return;

            MasterAudio.Playlist playlist = new MasterAudio.Playlist()
            {
                playlistName = _musicPlaylistName,
                fadeInFirstSong = true,
                fadeOutLastSong = true,
            };

            MasterAudio.CreatePlaylist(playlist, true);

            MasterAudio.OnlyPlaylistController.ChangePlaylist(_musicPlaylistName, false);
            UpdatePlaylistClips();
            // Stops playback after filling the playlist, so music begins only through PlayMusic, a
            // triggered clip or PausePlaylists.
            MasterAudio.StopAllPlaylists();
        }

        public void PlaySound(SoundGroup soundGroup)
        {
            if (PlayerDataManager.Instance.SettingsPreset.isSoundEnabled)
            {
                // The MasterAudio sound group must be named exactly like the enum member, because
                // the member's name is passed as the group name.
                MasterAudio.PlaySoundAndForget(soundGroup.ToString());
            }
        }
        
        public void PlayComboSound(ComboTypeEnum soundGroup)
        {
            if (PlayerDataManager.Instance.SettingsPreset.isSoundEnabled)
            {
                MasterAudio.PlaySoundAndForget(soundGroup.ToString());
            }
        }

        public void PlayMusic(bool forcePlay = false)
        {
            // The non-short-circuit | still gives a plain OR here: music plays when the setting is
            // enabled or when forcePlay is true.
            if (PlayerDataManager.Instance.SettingsPreset.isMusicEnabled | forcePlay)
            {
                // Fades back to the master playlist volume over 1 second, which undoes the fade to
                // 0 done by StopMusic.
                MasterAudio.FadeAllPlaylistsToVolume(MasterAudio.PlaylistMasterVolume, 1);
                // Finds the selected track id in the track asset, then triggers that track's clip
                // by name from the playlist built in AddSongToPlaylist.
                var trackData = AssetBundlesManager.Instance.TracksAsset.trackData.FirstOrDefault(track =>
                    track.id == PlayerDataManager.Instance.SelectedTrackID);
                MasterAudio.TriggerPlaylistClip(trackData.track.name);
            }
        }
        
        public void FadeInAllPlaylists()
        {
            MasterAudio.FadeAllPlaylistsToVolume(MasterAudio.PlaylistMasterVolume, 1);
        }

        public void StopMusic()
        {
            // Only fades to volume 0 over 1 second, so the playlist keeps running silently until a
            // later fade brings it back.
            MasterAudio.FadeAllPlaylistsToVolume(0,1);
        }
        
        public void PlayPlaylistTrack(TrackData trackData, bool checkIsBought = true)
        {
            if (checkIsBought)
            {
                // With the check on, a track whose id is not among the bought ids does nothing.
                if (PlayerDataManager.Instance.BoughtTracksID.Contains(trackData.id))
                {
                    MasterAudio.TriggerPlaylistClip(trackData.track.name);
                }
            }
            else
            {
                MasterAudio.TriggerPlaylistClip(trackData.track.name);
            }
        }

        public void PlayPlaylistTrackPreview(TrackData trackData)
        {
            // The preview clip is in the playlist only if previewTrack was non-null when
            // AddSongToPlaylist ran.
            MasterAudio.TriggerPlaylistClip(trackData.previewTrack.name);
        }
        
        private void AddSongToPlaylist(TrackData trackData)
        {
            if(tracksInPlaylist.Contains(trackData.id))
                return;
            tracksInPlaylist.Add(trackData.id);
            MasterAudio.AddSongToPlaylist(_musicPlaylistName, trackData.track, true, 1f, 1f);
            if (trackData.previewTrack != null)
            {
                MasterAudio.AddSongToPlaylist(_musicPlaylistName, trackData.previewTrack, true, 1f, 1f);
            }
        }
        
        
        public void UpdatePlaylistClips()
        {
            foreach (var item in AssetBundlesManager.Instance.TracksAsset.trackData)
            {
                AddSongToPlaylist(item);
            }
        }

        public void PausePlaylists(bool doPause)
        {
            if (PlayerDataManager.Instance.SettingsPreset.isMusicEnabled)
            {
                if (doPause)
                {
                    MasterAudio.PauseAllPlaylists();
                }
                else
                {
                    // No current clip means the playlist has not started since the stop in
                    // InitMusicPlaylist, so it is started fresh. Otherwise the paused playlists
                    // resume.
                    if (!MasterAudio.OnlyPlaylistController.CurrentPlaylistClip)
                    {
                        MasterAudio.StartPlaylist(_musicPlaylistName);
                    }
                    else
                    {
                        MasterAudio.UnpauseAllPlaylists();
                    }
                }
            }
        }
    }
}
