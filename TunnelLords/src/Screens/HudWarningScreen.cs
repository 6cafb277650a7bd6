/*
 * Shows the active HUD warnings as one flashing text element and keeps the warning sounds in step
 * with it. SetWarnings takes the full list of warnings that should be active now. Texts already
 * shown and still wanted stay untouched and are dropped from that list, texts no longer wanted are
 * removed, and what remains is added. A sound plays only for text that AddText reports as newly
 * added, and only while the player is not dead. The alarm sound takes priority over the caution
 * sound.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.Input;
using TunnelLordsData;

namespace TunnelLords.Screens
{
    internal class HudWarningScreen : Screen
    {
        private readonly TextThatFlashesBetweenStrings flashingText;

        public HudWarningScreen(InputLibrary inputLibrary, SoundManager soundManager, SpriteFont font)
            : base(inputLibrary, soundManager)
        {
            flashingText = new TextThatFlashesBetweenStrings(font);
        }

        public Rectangle ScreenRect
        {
            get
            {
                return flashingText.ScreenRectangle;
            }
        }

        public Vector2 Position
        {
            get
            {
                return flashingText.Position;
            }
            set
            {
                flashingText.Position = value;
            }
        }

        public float LayerDepth
        {
            set
            {
                flashingText.LayerDepth = value;
            }
        }

        /// <summary>
        /// Stops both warning sounds; playWarningSound also calls it before starting the alarm, so
        /// the alarm replaces a playing caution sound.
        /// </summary>
        public void RemoveAllWarningSounds()
        {
            soundManager.StopSound(@"Alarm");
            soundManager.StopSound(@"Caution");
        }

        /// <summary>
        /// The caller's list is modified: entries whose text is already shown are removed from it,
        /// so only new warnings reach activateWarning and play their sound again.
        /// </summary>
        public void SetWarnings(List<HudWarningData> warnings, bool isDead)
        {
            foreach (var text in flashingText.GetAllText())
            {
                handleActiveWarning(text, warnings);
            }

            foreach (var warning in warnings)
            {
                activateWarning(warning, isDead);
            }
        }

        /// <summary>
        /// A shown text that is absent from the new list is taken off the display; one that is
        /// still present stays as it is.
        /// </summary>
        private void handleActiveWarning(string text, List<HudWarningData> warnings)
        {
            if (isWarningRemainingActive(text, warnings))
            {
                removeActiveWarningFromList(text, warnings);
            }
            else
            {
                deactivateWarning(text);
            }
        }

        /// <summary>
        /// Stops after the first match, so only one entry per shown text is removed; removing
        /// inside foreach and continuing would make the enumerator throw on its next step.
        /// </summary>
        private void removeActiveWarningFromList(string text, List<HudWarningData> warnings)
        {
            foreach (var warning in warnings)
            {
                if (warning.Text == text)
                {
                    warnings.Remove(warning);
                    break;
                }
            }
        }

        private bool isWarningRemainingActive(string text, List<HudWarningData> warnings)
        {
            foreach (var warning in warnings)
            {
                if (warning.Text == text)
                {
                    return true;
                }
            }
            return false;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            flashingText.Update(gameTime);
        }

        public override void Draw(SpriteBatch batch)
        {
            flashingText.Draw(batch);
            base.Draw(batch);
        }

        /// <summary>
        /// A warning whose text is not newly added plays no sound, and no sound plays at all while
        /// isDead is true.
        /// </summary>
        private void activateWarning(HudWarningData warning, bool isDead)
        {
            if (flashingText.AddText(warning.Text, warning.Color))
            {
                if (!isDead)
                {
                    playWarningSound(warning.Sound);
                }
            }
        }

        private void deactivateWarning(string warningText)
        {            
            flashingText.RemoveText(warningText);
        }

        /// <summary>
        /// Any sound other than "Caution" is treated as the alarm. Caution starts only if the alarm
        /// is not playing. The alarm stops both sounds and then starts, so if caution is playing
        /// when an alarm warning arrives, caution stops and the alarm plays.
        /// </summary>
        private void playWarningSound(string sound)
        {
            if (sound == @"Caution")
            {
                if (!soundManager.IsSoundPlaying(@"Alarm"))
                {
                    soundManager.PlaySound(@"Caution");
                }
            }
            else
            {
                RemoveAllWarningSounds();
                soundManager.PlaySound(@"Alarm");
            }
        }
    }
}
