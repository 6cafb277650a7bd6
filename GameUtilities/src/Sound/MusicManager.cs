using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace GameUtilities.Sound
{
    /// <summary>
    /// Plays songs listed in the content file Music/MusicList by key, with looping, delayed start,
    /// muting and a play-once-then-loop sequence.
    /// </summary>
    public class MusicManager:SoundManagerBase
    {
    #region Fields

        private Timer delayTrackTimer = new Timer();

        /// <summary>
        /// Keys ignore case, so "Theme" and "theme" name the same track.
        /// </summary>
        private Dictionary<string, Song> songs = new Dictionary<string, Song>(StringComparer.InvariantCultureIgnoreCase);
        private string currentKey;
        private bool isLooping;
        private string songKeyToLoopWhenCurrentComplete;
    #endregion

        /// <summary>
        /// Constructor for a MusicManager, creates a music manager component and adds it to the game
        /// the latter half of this constructor sets the default values as determined by the passed in
        /// parameters
        /// </summary>
        /// <param name="game">
        /// The game this music manager is being added to.
        /// Must be supplied and not null or an exception will be thrown
        /// </param>
        public MusicManager(Game game)
            : this(game, false, 1.0f)
        {
        }

        /// <summary>
        /// Constructor for a MusicManager, creates a music manager component and adds it to the game
        /// the latter half of this constructor sets the default values as determined by the passed in
        /// parameters
        /// </summary>
        /// <param name="game">
        /// The game this music manager is being added to.
        /// Must be supplied and not null or an exception will be thrown
        /// </param>
        /// <param name="muted">
        /// The default mute value of the game,
        /// True - music will stop playing when tracks are played.
        /// False - the music will play when tracks are supplied.
        /// </param>
        /// <param name="volume">
        /// The default volume for this music manager,
        /// 1.0f is full, 0f is no sound playing
        /// </param>
        public MusicManager(Game game, bool muted, float volume)
            : base(game)
        {
            Volume = volume;
            // Muted is set after Volume; an unmuted setting calls PlayTrack, which returns early
            // because no tracks are loaded yet.
            Muted = muted;
            MediaPlayer.IsRepeating = true;
            LoadMusicTracks(game.Content);
        }

        public string GetCurrentKey
        {
            get
            {
                return currentKey;
            }
        }

        /// <summary>
        /// Pause the currently playing song
        /// </summary>
        public void Pause()
        {
            if (Muted)
            {
                return;
            }
            MediaPlayer.Pause();
        }

        /// <summary>
        /// resume the currently track.
        /// </summary>
        public void Resume()
        {
            if (Muted)
            {
                return;
            }
            MediaPlayer.Resume();
        }

        /// <summary>
        /// The value for what the music manager will do when PlayTrack is called.
        /// True - the track will not play if and when a sound track is supplied.
        /// False - the track will be played if and when a sound track is supplied.
        /// </summary>
        public override bool Muted
        {
            set
            {
                base.Muted = value;
                if (value)
                {
                    MediaPlayer.Stop();
                }
                else
                {
                    // Unmuting restarts the remembered track with its looping setting; nothing
                    // plays if no track has been chosen yet.
                    PlayTrack(currentKey, isLooping);
                }
            }
        }

        public bool IsCompleteWithTrack
        {
            get
            {
                if (Muted)
                {
                    return true;
                }
                return MediaPlayer.State == MediaState.Stopped;
            }
        }

        public void StopTrack()
        {
            MediaPlayer.Stop();
        }

        /// <summary>
        /// Toggle the Mute value of the Music Manager
        /// True can be changed to False and vice versa.
        /// </summary>
        public override void CycleMute()
        {
            base.CycleMute();
            if (Muted)
            {
                MediaPlayer.Stop();
            }
            else
            {
                // Unlike setting Muted, toggling resumes with looping forced on.
                PlayTrack(currentKey, true);
            }
        }

        #region Helper Function

        public double percentCompleteWithSong()
        {
            if (currentKey == null)
            {
                return 0;
            }
            var totalTime = songs[currentKey].Duration;
            // Uses the chosen track's duration even while MediaPlayer is stopped or delayed, so
            // this can read low after a stop.
            return MediaPlayer.PlayPosition.TotalMilliseconds / totalTime.TotalMilliseconds * 100;
        }
        #endregion

        /// <summary>
        /// This will update the music manager which will allow it to update the status of the
        /// when the song is looping or when the song has ended to replay or loop into a song
        /// This is called through the component framework, and makes attempts to stay away from 
        /// user created update
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            UpdateDelayTrack(gameTime);
            // Switches just before the end (above 99.5%) because the first track does not repeat,
            // and the switch check runs only once per Update; a short track may already have
            // stopped by then.
            if (songKeyToLoopWhenCurrentComplete != null
                && (percentCompleteWithSong() > 99.5 || MediaPlayer.State == MediaState.Stopped))
            {
                PlayTrack(songKeyToLoopWhenCurrentComplete, true);
                songKeyToLoopWhenCurrentComplete = null;
            }
        }

        /// <summary>
        /// This adds the sound track to be played with the MusicManger via the key supplied.
        /// This value will not replace a currently stored value if the same key is provided.
        /// </summary>
        /// <param name="key">This cannot be null and will not store if the key is null</param>
        /// <param name="song">The value to be stored in the music manager.</param>
        public void AddTrackData(string key, Song song)
        {
            if (key != null && song != null)
            {
                if (!songs.ContainsKey(key))
                {
                    // First registration wins; a later song with the same key, in any case, is
                    // ignored.
                    songs.Add(key, song);
                }
            }
        }

        /// <summary>
        /// This will place a track as the currently playing track as long as
        /// the supplied key is found in the list of valid keys given in the AddTrackData() function
        /// If the track is currently playing - the music manger will ignore this call
        /// </summary>
        /// <param name="key">The valid key that was given in the AddTrackData() function</param>
        /// <param name="isLooped">
        /// True - track will loop continuously until changed
        /// False - the track will play once until changed or at the end of track
        /// </param>
        public void PlayTrack(string key, bool isLooped)
        {
            PlayTrack(key, isLooped, false, 0f);
        }

        /// <summary>
        /// A delay above zero only records the track; UpdateDelayTrack starts it once the timer
        /// completes.
        /// </summary>
        public void PlayTrack(string key, bool isLooped, bool resetIfPlaying, float delayTimeInSeconds)
        {
            if (key == null || !songs.ContainsKey(key))
            {
                return;
            }
            // Calling again with the playing key does nothing unless resetIfPlaying is set, so the
            // song is not restarted every frame.
            if (MediaPlayer.State == MediaState.Playing && !resetIfPlaying && string.Equals(key, currentKey, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }
            // Set even when muted, so a pending delay can complete and is then skipped by the mute
            // check there.
            delayTrackTimer.WaitTime = delayTimeInSeconds;
            currentKey = key;
            isLooping = isLooped;
            MediaPlayer.IsRepeating = isLooped;
            if (!Muted)
            {
                if (delayTimeInSeconds <= 0)
                {
                    MediaPlayer.Play(songs[key]);

                }
                else
                {
                    // Repeat is off during the wait; the looping flag is restored when the delayed
                    // play starts.
                    MediaPlayer.IsRepeating = false;
                }
            }
        }

        public void PlayOneTrackThenLoopAnother(string firstTrackKey, string loopedKey)
        {
            PlayTrack(firstTrackKey, false);
            // Set after PlayTrack so Update knows which track to loop once the first one nearly
            // finishes.
            songKeyToLoopWhenCurrentComplete = loopedKey;
        }

        /// <summary>
        /// The overall volume for all music sounds using this manager
        /// </summary>
        public override float Volume
        {
            set
            {
                base.Volume = value;
                MediaPlayer.Volume = value;
            }

            get
            {
                // Reads back from MediaPlayer, so the value reflects any limiting the player
                // applies.
                return MediaPlayer.Volume;
            }
        }

        /// <summary>
        /// Increase the volume by 0.1 if this is called, this will not mute the volume but will raise
        /// the volume if the Music Manager is muted.
        /// Maximum 1.0f is the max volume value.
        /// </summary>
        public override void IncreaseVolume()
        {
            base.IncreaseVolume();
            MediaPlayer.Volume += 0.1f;
        }

        /// <summary>
        /// Decrease the volume of the Music Manager by 0.1, this will not Mute the Music Manger if the volume
        /// goes to 0f.
        /// A Volume value of 0f means no music will play or be heard.
        /// </summary>
        public override void DecreaseVolume()
        {
            base.DecreaseVolume();
            MediaPlayer.Volume -= 0.1f;
        }

        #region Helper Functions

        private void LoadMusicTracks(ContentManager content)
        {
            // Expects a content item of key to file-name pairs; each file is loaded from the Music
            // folder.
            var musicFilenames = content.Load<Dictionary<string, string>>("Music/MusicList");
            foreach (var music in musicFilenames)
            {
                AddTrackData(music.Key, content.Load<Song>("Music/" + music.Value));
            }
        }

        private void UpdateDelayTrack(GameTime gameTime)
        {
            delayTrackTimer.Update(gameTime);
            // A WaitTime of zero means no delayed start is pending; it is reset so the song starts
            // only once.
            if (delayTrackTimer.WaitTime > 0 && delayTrackTimer.IsComplete)
            {
                delayTrackTimer.WaitTime = 0;
                if (!Muted)
                {
                    MediaPlayer.IsRepeating = isLooping;
                    MediaPlayer.Play(songs[currentKey]);
                }
            }
        }
        #endregion
    }
}
