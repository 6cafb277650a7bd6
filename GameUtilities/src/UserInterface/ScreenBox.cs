/*
 * A concrete Box that, while IsDrawing is true, draws its gradient background, then its four
 * corners, then its four stretched edges.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameUtilities.UserInterface
{
    public class ScreenBox : Box
    {
       

        public ScreenBox(ContentManager content) :base(content)
        {
        }

        public bool IsDrawing
        {
            get { return isDrawing; }
            set { isDrawing = value; }
        }

        public override void Draw(SpriteBatch batch)
        {
            // backgroundTexture stays null until the first Resize or RebuildGradient, so nothing
            // is drawn before then.
            if (backgroundTexture == null)
            { return; }

            if (isDrawing)
            {
                DrawBackground(batch);
                DrawBorderCorners(batch);
                DrawBorderSides(batch);
            }

        }

        private void DrawBorderCorners(SpriteBatch batch)
        {
            DrawBorderTopLeft(batch);
            DrawBorderTopRight(batch);
            DrawBottomLeftCorner(batch);
            DrawBottomRightCorner(batch);
        }

        /// <summary>
        /// Each edge spans the box minus the two corners on that axis: a 200x100 box with 16-pixel
        /// corners gets 168-pixel top and bottom strips and 68-pixel sides.
        /// </summary>
        private void DrawBorderSides(SpriteBatch batch)
        {
            int drawingWidth = screenRectangle.Width - cornerTopLeft.Width - cornerTopRight.Width;
            int drawingHeight = screenRectangle.Height - cornerTopLeft.Height - cornerBottomLeft.Height;

            DrawBorderTop(batch, drawingWidth);
            DrawBorderLeft(batch, drawingHeight);
            DrawBorderRight(batch, drawingHeight);
            DrawBorderBottom(batch, drawingWidth);
        }

        


        private bool isDrawing = true;
    }
}
