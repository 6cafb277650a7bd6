/*
 * One run of text on one row of a paragraph, drawn with one font and color from a fixed x offset.
 * Update reveals it one character at a time and Draw shows only the revealed prefix.
 * ActivateAllText shows all of it at once, and Reset hides it again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace GameUtilities.UserInterface.Paragraphs
{
    public class Phrase
    {
        private float timer;
        private string text;
        private int currentChar;
        private int row;
        private float xStartPosition;
        private float textSpeed;
        private SpriteFont font;
        private Color color;

        public Phrase(string text, SpriteFont font, float xStartPosition, float textSpeed, int row, Color color)
        {
            // A phrase at the very start of a row drops one leading space, so a row never begins
            // with the space left by a wrap.
            if (text[0] == ' ' && xStartPosition == 0)
                text = text.Remove(0, 1);
            this.text = text;
            this.font = font;
            this.xStartPosition = xStartPosition;
            this.textSpeed = textSpeed;
            this.row = row;
            this.color = color;
            this.currentChar = 0;
        }

        public byte Alpha
        {
            get => this.color.A;
            set => this.color.A = value;
        }

        public int CharacterLength => this.text.Length;

        public int Row => this.row;

        /// <summary>
        /// Measured on the full text even while only part is revealed, so it gives the final end
        /// position during the reveal.
        /// </summary>
        public float XEndPosition => this.xStartPosition + this.font.MeasureString(this.text).X;

        public bool IsUpdateComplete => this.currentChar == this.CharacterLength;

        public void ActivateAllText()
        {
            this.currentChar = this.CharacterLength;
            this.timer = 0.0f;
        }

        public void Draw(SpriteBatch batch, Vector2 basePosition, float layerDepth)
        {
            Vector2 position = new Vector2(this.xStartPosition + basePosition.X, basePosition.Y);
            if (this.IsUpdateComplete)
            {
                this.drawString(batch, position, this.text, layerDepth);
            }
            else
            {
                this.drawString(batch, position, this.text.Remove(this.currentChar), layerDepth);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (!this.IsUpdateComplete)
            {
                // Adds the whole-millisecond part of the frame time. Once the total passes
                // textSpeed, one character appears and the excess is dropped, e.g. speed 50 with
                // 16 ms frames reveals a character every fourth frame (64 > 50).
                this.timer += gameTime.ElapsedGameTime.Milliseconds;
                if (this.timer <= this.textSpeed)
                    return;
                ++this.currentChar;
                this.timer = 0.0f;
            }
        }

        public void Reset()
        {
            this.timer = 0.0f;
            this.currentChar = 0;
        }

        private void drawString(SpriteBatch batch, Vector2 position, string textToDraw, float layerDepth)
        {
            batch.DrawString(this.font, textToDraw, position, this.color, 0.0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
        }
    }
}
