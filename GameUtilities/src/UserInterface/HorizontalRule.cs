/*
 * Draws a horizontal divider from a cap texture split into left and right halves, with a stretched
 * center strip between them. Position, Width and LayerDepth are plain stored values read at Draw
 * time. ScreenRectangle reports the rule's bounds and takes the taller of the two textures as its
 * height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameUtilities.UserInterface
{
    public class HorizontalRule
    {

        public HorizontalRule(ContentManager content)
        {
            endCaps = content.Load<Texture2D>("UserInterface/BarEnd2");
            lineCenter = content.Load<Texture2D>("UserInterface/BorderTop");
            // The default width leaves room for both caps, one full center strip and 20 extra
            // pixels.
            width = endCaps.Width + lineCenter.Width + 20;
        }

        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Rectangle ScreenRectangle
        {
            get
            {
                return new Rectangle((int)position.X, (int)position.Y, width, findLineHeight());
            }
        }

        /// <summary>
        /// Three draws along one rectangle: the left half of the cap texture, then the center
        /// stretched to Width minus a full cap width, then the right half. With Width 100 and a
        /// 20-pixel cap, the pieces start at X, X+10 and X+90 with widths 10, 80 and 10.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {
            Rectangle drawRect = new Rectangle((int)position.X, (int)position.Y, 
                endCaps.Width / 2, endCaps.Height);

            draw(batch, endCaps, drawRect, new Rectangle(0,0,drawRect.Width, drawRect.Height));

            drawRect.X += endCaps.Width / 2;
            drawRect.Width = width - endCaps.Width;
            draw(batch, lineCenter, drawRect, lineCenter.Bounds);

            drawRect.X = (int)position.X + width - endCaps.Width / 2;
            drawRect.Width = endCaps.Width / 2;
            draw(batch, endCaps, drawRect, new Rectangle(endCaps.Width / 2,0, endCaps.Width / 2, endCaps.Height));
        }

        private void draw(SpriteBatch batch, Texture2D texture, Rectangle screenRectangle, Rectangle sourceRect)
        {
            batch.Draw(texture, screenRectangle, sourceRect, Color.White, 0.0f, Vector2.Zero, 
                SpriteEffects.None, layerDepth);
        }

        /// <summary>
        /// Takes the taller of the cap and center heights, so the rectangle covers whichever
        /// texture sticks out.
        /// </summary>
        private int findLineHeight()
        {
            int height = endCaps.Height;
            if (lineCenter.Height > height)
            {
                height = lineCenter.Height;
            }

            return height;
        }

        private Texture2D endCaps;
        private Texture2D lineCenter;
        private Vector2 position;
        private int width;
        private float layerDepth = 0.2f;
    }
}
