/*
 * Draws a half-transparent red frame over the viewport area outside a centred rectangle covering
 * 80 percent of its width and height. The frame is four rectangles stretched from a 1x1 white
 * texture made in LoadContent. DrawOrder 1000 places it after components with a lower draw order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities
{
    public class SafeAreaOverlay : DrawableGameComponent
    {
        private SpriteBatch spriteBatch;
        private Texture2D dummyTexture;      

        public SafeAreaOverlay(Game game) : base(game)
        {
            DrawOrder = 1000;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            dummyTexture = new Texture2D(GraphicsDevice, 1, 1);
            // White, so the tint passed to Draw becomes the drawn color unchanged.
            dummyTexture.SetData<Color>(new Color[] { Color.White });
        }

        public override void Draw(GameTime gameTime)
        {
            Viewport vp = GraphicsDevice.Viewport;
            Rectangle safeArea = findSafeArea(vp);

            int right = vp.X + vp.Width;
            int bottom = vp.Y + vp.Height;

            // The left and right bands span the full viewport height, while the top and bottom
            // bands span only the safe width. This way the corners are covered once and not
            // darkened twice.
            Rectangle left = new Rectangle(
                vp.X,
                vp.Y,
                safeArea.X - vp.X,
                vp.Height);

            Rectangle rightBand = new Rectangle(
                safeArea.Right,
                vp.Y,
                right - safeArea.Right,
                vp.Height);

            Rectangle top = new Rectangle(
                safeArea.Left,
                vp.Y,
                safeArea.Width,
                safeArea.Top - vp.Y);

            Rectangle bottomBand = new Rectangle(
                safeArea.Left,
                safeArea.Bottom,
                safeArea.Width,
                bottom - safeArea.Bottom);
            // Multiplying a Color by 0.5 scales all four channels, alpha included, giving 50
            // percent see-through red under SpriteBatch's default blending.
            Color rectColor = Color.Red * .5f;

            spriteBatch.Begin();
            spriteBatch.Draw(dummyTexture, left, rectColor);
            spriteBatch.Draw(dummyTexture, rightBand, rectColor);
            spriteBatch.Draw(dummyTexture, top, rectColor);
            spriteBatch.Draw(dummyTexture, bottomBand, rectColor);
            spriteBatch.End();
        }

        /// <summary>
        /// For a 1280x720 viewport at (0,0), X is 128 and Y is 72. The width is 1280 - 256 = 1024
        /// and the height is 720 - 144 = 576, so the side bands are 128 pixels thick and the top
        /// and bottom bands 72.
        /// </summary>
        private Rectangle findSafeArea(Viewport viewport)
        {
            return new Rectangle(
                viewport.X + viewport.Width / 10,
                viewport.Y + viewport.Height / 10,
                viewport.Width - viewport.Width / 5,
                viewport.Height - viewport.Height / 5);
        }
    }
}
