/*
 * Shows one of several distinct strings at a time, each with its own color, and switches to the
 * next whenever a timer completes, 4 seconds by default. The entries live in textValues, and
 * currentTextIndex points at the one shown. Update copies that entry into a StaticText, which
 * holds the font, position and depth and does the drawing. Update must run every frame to advance
 * the timer and refresh the text. Draw shows nothing while the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace GameUtilities.UserInterface
{
    public class TextThatFlashesBetweenStrings
    {
        private struct TextData
        {
            public string Text;
            public Color Color;
            public TextData(string text, Color color)
            {
                Text = text;
                Color = color;
            }
        }
        private List<TextData> textValues = new List<TextData>();
        /// <summary>
        /// Valid whenever textValues is non-empty: every add points it at the new last entry, and
        /// every removal resets it to 0.
        /// </summary>
        private int currentTextIndex = 0;
        private StaticText staticText;
        private Timer timer = new Timer();

        public TextThatFlashesBetweenStrings(SpriteFont font)
        {
            staticText = new StaticText(font);
            SetTimerLength(4.0f);
        }

        public float LayerDepth
        {
            get
            { return staticText.LayerDepth; }
            set
            { staticText.LayerDepth = value; }
        }

        public Vector2 Position
        {
            get
            { return staticText.Position; }
            set
            { staticText.Position = value; }
        }

        /// <summary>
        /// The height is the font's line spacing rather than the measured text height.
        /// </summary>
        public Rectangle ScreenRectangle
        {
            get
            {
                return new Rectangle((int)Position.X, (int)Position.Y,
                    staticText.ScreenRect.Width, staticText.Font.LineSpacing);
            }
        }

        public SpriteEffects SpriteEffects
        {
            get { return staticText.SpriteEffects; }
            set { staticText.SpriteEffects = value; }
        }

        public int LineSpacing
        {
            get { return staticText.Font.LineSpacing; }
        }

        /// <summary>
        /// Returns a new list of the texts in insertion order; changing that list does not affect
        /// the stored entries.
        /// </summary>
        public List<string> GetAllText()
        {
            List<string> strings = new List<string>(textValues.Count);
            foreach (TextData td in textValues)
            {
                strings.Add(td.Text);
            }

            return strings;
        }

        /// <summary>
        /// Returns false and changes nothing when an entry with the same text exists; otherwise the
        /// new entry is shown at once and its timer period starts over.
        /// </summary>
        public bool AddText(string text, Color textColor)
        {
            for (int i = 0; i < textValues.Count; i++)
            {
                if (textValues[i].Text == text)
                {
                    return false;
                }
            }
            textValues.Add(new TextData(text, textColor));
            currentTextIndex = textValues.Count - 1;
            timer.Reset();
            return true;
        }

        /// <summary>
        /// Removes only the first entry with that text and restarts from the first entry; when
        /// nothing matches, nothing changes.
        /// </summary>
        public void RemoveText(string text)
        {
            for (int i = 0; i < textValues.Count; i++)
            {
                if (textValues[i].Text == text)
                {
                    textValues.RemoveAt(i);
                    currentTextIndex = 0;
                    timer.Reset();
                    return;
                }
            }
        }

        public void ClearAllText()
        {
            textValues.Clear();
        }

        public void SetTimerLength(float seconds)
        {
            timer.WaitTime = seconds;
        }

        /// <summary>
        /// With no entries, the StaticText text is set to null and the timer is reset on every
        /// call.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (textValues.Count == 0)
            {
                staticText.Text = null;
                timer.Reset();
                return;
            }

            staticText.Text = textValues[currentTextIndex].Text;
            staticText.Color = textValues[currentTextIndex].Color;
            timer.Update(gameTime);
            // The index advances here, but the new entry is copied into the StaticText only on the
            // next Update.
            if (timer.IsComplete)
            {
                timer.Reset();
                cycleToNextValue();
            }
        }

        public void Draw(SpriteBatch batch)
        {
            if (textValues.Count > 0)
            {
                staticText.Draw(batch);
            }
        }

        /// <summary>
        /// Wraps past the last entry: with three entries, index 2 moves to 0.
        /// </summary>
        private void cycleToNextValue()
        {
            currentTextIndex++;
            if (currentTextIndex >= textValues.Count)
            {
                currentTextIndex = 0;
            }
        }

        /// <summary>
        /// Keeps the widest measured entry, truncating its width to whole pixels.
        /// </summary>
        private float findWidthOfLongestPhrase()
        {
            float maxWidth = 0;

            foreach (TextData td in textValues)
            {
                if (staticText.Font.MeasureString(td.Text).X > maxWidth)
                {
                    maxWidth = (int)staticText.Font.MeasureString(td.Text).X;
                }
            }

            return maxWidth;
        }
    }
}
