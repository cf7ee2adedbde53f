/*
 * Builds the playable song list from a song configuration and drives playback of the current song
 * through one AudioSource. LoadListSong parses the configuration, taking the remote JSON parameter
 * when it is non-empty and the local "structure.songs" entry otherwise, and rebuilds leves from
 * it. GetCurrentLevel picks an entry from leves by the environment's song index, so leves must be
 * filled first. DownloadSong stores the callbacks, loads the clip from bundled streaming assets or
 * a downloaded file, and then OnLoadSongFinish fires the callbacks and sets the start position.
 * Play, Pause and Resume fade the source and keep the playback position in timeLast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Application.Popups;
using Telretor.Audio;
using Telretor.Platform;
using DG.Tweening;

namespace Telretor.Application
{
    //
    // LIST SONGS
    //
    [Beebyte.Obfuscator.Skip]
    [Serializable]
    public class SongList
    {
        /// <summary>
        /// Named to match the "data" key that LoadSongFromText wraps around a bare JSON array.
        /// </summary>
        public List<SongInfo> data;
    }
    [Beebyte.Obfuscator.Skip]
    [Serializable]
    public class SongInfo
    {
        public int ID = 0;
        public string Name = "Song 99";
        public string Path = "music/song";
        public int Duration = 0;
        /// <summary>
        /// Copied into SongData.bpm when the list is built.
        /// </summary>
        public int BMP = 0;
        public int Starttime = 0;
        /// <summary>
        /// The store checks for "CURRENCY" or "VIDEO"; any other value leaves a song unlocked
        /// there.
        /// </summary>
        public string UnlockType = "DEFAULT";
        /// <summary>
        /// The store uses this as the price, and also as the video count when UnlockType is
        /// "VIDEO".
        /// </summary>
        public int Value = 0;
    }


    //
    // CONTROLLER SONG
    //
    [Beebyte.Obfuscator.Skip]
    public class ControllerSongs : Entity
    {
        [Serializable]
        public struct Texts
        {
            public Telretor.Entities.Text time;
        }

        public float distanceStart = 6f;
        public float distanceMax = 10f;
        [Header("Games settings")]
        public float distance;
        
        public AudioSource audioSource;
        /// <summary>
        /// Rebuilt by LoadListSong in configuration order, so a position here matches the store
        /// item index until Swap reorders it.
        /// </summary>
        [HideInInspector] public List<SongData> leves = new List<SongData>();

        [HideInInspector] public SongList songconfig;

        [HideInInspector] public SongList songlist;
        public SongList LoadSongFromText(string text)
        {
            // JsonUtility cannot parse a top-level array, so the text is wrapped as an object:
            // "[{...}]" becomes { "data": [{...}]}. The doubled braces are string.Format escapes
            // for literal braces.
            string json = string.Format ("{{ \"{0}\": {1}}}", "data", text);
            return JsonUtility.FromJson<SongList>(json);
        }
		public void LoadListSong()
		{
            string songconfigremote = Firebase.Parameters.GetString(Settings.GetSongConfig());
            if (songconfigremote.Length > 0)
            {
                songconfig = controller.controllers.songs.LoadSongFromText(songconfigremote);
            }
            else
            {
                songconfig = Json.Get<SongList>("structure.songs");
            }
            // Clearing first means repeated calls rebuild the list rather than appending
            // duplicates.
            leves.Clear ();

            // Create list of songs
            foreach(SongInfo song in songconfig.data)
            {
                SongData songData = new SongData();
                songData.id = song.ID;
                songData.title = song.Name;
                // The download URL is a fixed prefix plus Path, while filename keeps the bare Path
                // for the streaming-assets lookup in LoadSong.
                songData.url = "https://cdn.example/Songs/"+song.Path;
                songData.duration = song.Duration;
                songData.bpm = song.BMP;
                songData.filename = song.Path;
                songData.start = song.Starttime;
                songData.unlockType = song.UnlockType;

                leves.Add (songData);
            }
		}

        public void Swap()
        {
            // A remote index of 0 means no swap. Any other value moves that song to the front and
            // marks it "DEFAULT", so the first song is always unlocked.
            int indexChange = Firebase.Parameters.GetInt("swap_song_index", 0);

            if (indexChange != 0)
            {
                List_Shuffle.Swap<SongData>(leves, 0, indexChange);
                leves[0].unlockType = "DEFAULT";
            }
        }

        protected override void OnStart ()
		{
		}

		public SongData GetCurrentLevel()
		{
			// The modulo wraps the index, so with 5 songs an index of 7 selects leves[2].
			return leves[controller.environment.index.song % leves.Count];
		}

		public virtual void OnMenu ()
		{
		}

		IEnumerator LoadEditorMode(string path)
		{
			// Execution waits at the yield until the request completes, and only then reads the
			// clip and releases the request.
			WWW request = new WWW(path);
			yield return request;
			audioSource.clip = request.GetAudioClip();
			request.Dispose();
			audioSource.tag = "music";
			OnLoadSongFinish();
		}
		public void Reset ()
        {
		}

		System.Action onLoadedDelayed;
		System.Action onLoaded;
		
		public float timeLast = 0;
		void OnLoadSongFinish ()
        {
            Reset();
			// The callbacks fire only while the process popup is in its create state. onLoaded
			// runs immediately and onLoadedDelayed runs after a Delay(2) tween.
			if (controller.popups.process.states.create)
			{
                if (onLoaded != null) onLoaded();
                Sequence(new Tween[]{ this.Delay(2), this.Finish(delegate {
                    if (onLoadedDelayed != null) onLoadedDelayed();
                })});
			}
			// Play later seeks to timeLast, so a fresh song begins at its configured start offset.
			timeLast = GetCurrentLevel().start;
		}

		void LoadSong ()
		{
			// The URL points inside the application archive's assets folder. It is used when
			// BetterStreamingAssets reports the file as bundled.
			string urlEditor = "jar:file://" + UnityEngine.Application.dataPath + "!/assets/" + GetCurrentLevel().filename;

			if (BetterStreamingAssets.FileExists(GetCurrentLevel().filename))
			{
				controller.popups.process.Show(Process.Type.LOADING, delegate {
					StartCoroutine(LoadEditorMode(urlEditor));
				}, GetCurrentLevel().id, urlEditor);
			} else
			{
				string url = GetCurrentLevel().url;
				controller.popups.process.Show(Process.Type.DOWNLOAD, delegate (bool state, string path){
					// A null path skips loading, so OnLoadSongFinish and the stored callbacks do
					// not run.
					if (path != null)
					{
						StartCoroutine(LoadEditorMode("file:///"+path));
					}
				}, GetCurrentLevel().id, url);
			}
		}
        void loaded(int musicId)
        {
            OnLoadSongFinish();
        }
		public void DownloadSong (System.Action onLoadedDelayed = null, System.Action onLoaded = null)
        {
			// The callbacks are stored before loading starts because OnLoadSongFinish reads them
			// later. A second call replaces the pending ones.
			this.onLoadedDelayed = onLoadedDelayed;
            this.onLoaded = onLoaded;
			LoadSong();
		}

		public virtual void Play ()
		{
			try
			{
				// If the playhead is past the song's duration, playback restarts from the
				// configured start instead of the old position.
				if (audioSource.time > GetCurrentLevel().duration)
				{
					timeLast = GetCurrentLevel().start;
				}
				audioSource.time = timeLast;
				// Fades with the values 0 to 1, the reverse of Pause, after seeking.
				Music.Fade(audioSource, 2, 0, 1, delegate (AudioSource source) { });
			} catch (System.Exception e)
			{
				Debug.LogException(e, this);
			}
		}

		public virtual void Pause ()
		{
			try
			{
				// The position is saved before the fade so Play can seek back to it. The source
				// pauses only when the fade completes.
				timeLast = audioSource.time;
				Music.Fade(audioSource, 2, 1, 0, delegate (AudioSource source) {
					source.Pause();
				});
			} catch (System.Exception e)
			{
                Debug.LogException(e, this);
			}
		}

		public virtual void Resume ()
		{
			try
			{
				// The position is not touched here; the fade continues from wherever the source
				// was paused.
				Music.Fade(audioSource, 2, 0, 1, delegate (AudioSource source) { });
			} catch (System.Exception e)
			{
                Debug.LogException(e, this);
			}
		}
	}
}
