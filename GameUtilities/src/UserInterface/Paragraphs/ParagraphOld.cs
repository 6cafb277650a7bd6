/*
 * Text element that stores a pixel width and height. On Resize it allocates one string slot per
 * full font line that fits, e.g. 100 pixels with 24-pixel line spacing gives 4 slots.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Paragraphs
{
    public class ParagraphOld: TextBase
    {
        private string[] textArray;
        private int width;
        private int height;

        public ParagraphOld()
        {

        }

        public ParagraphOld(SpriteFont font) : base(font)
        {

        }

        public void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;

            this.textArray = new string[height / this.Font.LineSpacing];
        }

        public void AddText(string text)
        {

        }

        public void Draw(SpriteBatch batch)
        {

        }
    }
}
