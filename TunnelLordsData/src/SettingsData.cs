/*
 * Holds user settings as public fields grouped into achievements, sound, music, resolution and
 * input objects, plus a flag for bulletins. The constructor gives every group except achievements
 * a fresh instance, so a bare new SettingsData has unmuted sound and music at volume 1.0, a 0x0
 * windowed resolution and Bulletins off. CreateDefault instead sets specific values.
 */
using System;

namespace TunnelLordsData
{
    public class SettingsData
    {
        public AchievementsData AchievementsData;

        public SoundData SoundData;

        public SoundData MusicData;

        public ResolutionData ResolutionData;

        public InputData InputData;

        public bool Bulletins;

        public SettingsData()
        {
            InputData = new InputData();
            ResolutionData = new ResolutionData();
            SoundData = new SoundData();
            MusicData = new SoundData();
        }

        /// <summary>
        /// The object initializer runs after the constructor, so these groups replace the ones the
        /// constructor made. The result is music at 0.5, sound at 1.0, 1280x720 fullscreen,
        /// keyboard with vibration on, Bulletins on, and AchievementsData left null.
        /// </summary>
        public static SettingsData CreateDefault()
        {
            SoundData soundData = new SoundData()
            {
                Muted = false,
                Volume = 1.0f
            };

            SoundData musicData = new SoundData()
            {
                Muted = false,
                Volume = 0.5f
            };

            ResolutionData resData = new ResolutionData()
            {
                ResolutionHeight = 720,
                ResolutionWidth = 1280,
                FullScreen = true,
            };

            InputData inputData = new InputData()
            {
                ControllerVibrates = true,
                PrimaryControlInput = GameUtilities.Input.InputDevice.Keyboard
            };

            return new SettingsData()
            {
                AchievementsData = null,
                Bulletins = true,
                InputData = inputData,
                MusicData = musicData,
                SoundData = soundData,
                ResolutionData = resData
            };
        }
    }

    public class AchievementsData
    {
        public System.Collections.Generic.Dictionary<GameAchievement, bool> Achievements;
        public System.Collections.Generic.List<String> MinedMinerals;
    }

    public class SoundData
    {
        public bool Muted;
        /// <summary>
        /// The initializer makes a new SoundData full volume unless set otherwise.
        /// </summary>
        public float Volume = 1.0f;
    }

    public class ResolutionData
    {
        public bool FullScreen;
        public int ResolutionWidth;
        public int ResolutionHeight;
    }

    public class InputData
    {
        public bool ControllerVibrates;

        public GameUtilities.Input.InputDevice PrimaryControlInput;
    }
}
