using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Gauges
{
    /// <summary>
    /// Horizontal bar built from left and right end caps, a middle border drawn at the top and
    /// mirrored at the bottom, and 1x1 white-pixel fills for the background and the level.
    /// </summary>
    public class StatusBar : Gauge
    {
        #region Fields

        /// <summary>
        /// A single white pixel stretched over a rectangle and tinted to any colour for the fills.
        /// </summary>
        protected Texture2D whitePixel;

        protected Rectangle backgroundRect;

        protected Texture2D borderLeftSprite;
        protected Rectangle borderLeftRect;

        protected Texture2D borderRightSprite;
        protected Rectangle borderRightRect;

        protected Texture2D borderMiddleSprite;

        protected Rectangle borderTopRect;

        protected Rectangle borderBottomRect;

        protected Rectangle barRect;

        private bool isHidden;

        private Color borderColor = Color.White;
        private Color backColor = Color.White;
        private Color barColor = Color.Red;

        private float layerDepth = .3f;

        #endregion

        /// <summary>
        /// Constructor for a status bar. In order to the status bar to work as expected you
        /// need to have the status bar image assets in the following directory relative to 
        /// the content directory of the game
        /// UserInterface/LBarEndSmall
        /// UserInterface/BarBorder
        /// UserInterface/RBarEndSmall
        /// 
        /// This is assuming the default image set provided with this component, but the names of these
        /// files can be changed as long as the 3 assets above are created to populate the status bar image
        /// NOTE: the actual image must be the same as the images provided
        /// </summary>
        /// <param name="graphicsDevice">The currently active graphics device, used to create the see through background</param>
        /// <param name="content">The Content Manger from the game, need to load the status bar textures</param>
        /// <param name="maxBarWidth">
        /// The width of the whole status bar in terms of screen width.
        /// Cannot be negative, the statusbar image is around 72 pixels, so it must be at least this size to display
        /// </param>
        public StatusBar(GraphicsDevice graphicsDevice, ContentManager content, int maxBarWidth)
        {
            // These asset paths must exist under the content root or Load throws during
            // construction.
            borderLeftSprite = content.Load<Texture2D>("UserInterface/LBarEndSmall");
            borderRightSprite = content.Load<Texture2D>("UserInterface/RBarEndSmall");
            borderMiddleSprite = content.Load<Texture2D>("UserInterface/BarBorder");
            whitePixel = new Texture2D(graphicsDevice, 1, 1);
            whitePixel.SetData(new[] { Color.White });

            // The inner area is 6 pixels narrower than the whole bar (3 per side, matching the X+3
            // in Position) and 2 pixels shorter than the caps (Y+1).
            backgroundRect = new Rectangle
                                 {Width = maxBarWidth - 6, Height = borderLeftSprite.Height - 2};
            barRect = new Rectangle {Height = backgroundRect.Height};

            borderLeftRect = borderLeftSprite.Bounds;
            borderRightRect = borderRightSprite.Bounds;
            // The top and bottom border spans the gap between the caps, e.g. 200 minus two 36
            // pixel caps gives 128.
            borderTopRect = new Rectangle
                                {
                                    Width = maxBarWidth - borderLeftSprite.Width - borderRightSprite.Width,
                                    Height = borderMiddleSprite.Height
                                };
            borderBottomRect = new Rectangle
                                   {
                                       Width = borderTopRect.Width,
                                       Height = borderMiddleSprite.Height
                                   };
        }

        #region Properties

        /// <summary>
        /// The top,left,height and width of the screen rectangle for the bar
        /// </summary>
        public Rectangle ScreenRectangle
        {
            // Computed from the left cap, so it is only meaningful after Position has been set.
            get { return new Rectangle(borderLeftRect.X, borderLeftRect.Y, borderLeftRect.Width + borderTopRect.Width + borderRightRect.Width, borderLeftRect.Height); }
        }

        /// <summary>
        /// The color of the background of the health bar - this is the transparent section found inside 
        /// the center of the health bar
        /// </summary>
        public Color BackgroundColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// The color of the health bar
        /// </summary>
        public virtual Color BarColor
        {
            get { return barColor; }
            set { barColor = value; }
        }

        /// <summary>
        /// The color of the border for the health bar
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// The layer depth of the status bar - a number between 0 and 1, 0 being front and 1 being the back layer
        /// </summary>
        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }
        #endregion

        /// <summary>
        /// Normally wont be needed but in case you need to make the bar empty again
        /// </summary>
        public virtual void ResetBar()
        {
            barRect.Width = 0;
        }

        /// <summary>
        /// A switch to hide the bar if true will not display the bar, if false will dispaly the bar
        /// </summary>
        public bool IsHidden
        {
            get { return isHidden; }
            set { isHidden = value; }
        }

        /// <summary>
        /// The left,top corner position of the health bar. (0,0) is the top left corner of the screen
        /// </summary>
        public Vector2 Position
        {
            // Every part is laid out relative to the left cap; none of the rectangles are
            // positioned until this is set.
            get { return new Vector2(borderLeftRect.X, borderLeftRect.Y); }
            set
            {
                borderLeftRect.X = (int)value.X;
                borderLeftRect.Y = (int)value.Y;
                borderTopRect.X = borderLeftRect.Right;
                borderTopRect.Y = borderLeftRect.Y;
                borderBottomRect.X = borderTopRect.X;
                // The bottom border sits against the cap's lower edge, measured by its own height.
                borderBottomRect.Y = borderLeftRect.Bottom - borderBottomRect.Height;
                borderRightRect.X = borderTopRect.Right;
                borderRightRect.Y = borderLeftRect.Y;

                barRect.X = borderLeftRect.X + 3;
                barRect.Y = borderLeftRect.Y + 1;
                backgroundRect.X = barRect.X;
                backgroundRect.Y = barRect.Y;
            }
        }

        /// <summary>
        /// The percentage of which the gauge is currently filled at
        /// Should be between 0.0f and 100.0f
        /// </summary>
        public override float PercentFilled
        {
            set
            {
                base.PercentFilled = value;
                // Uses the raw argument but clamps to the inner width: with 194 pixels, 50% gives
                // 97.
                barRect.Width = (int)MathHelper.Clamp((value * backgroundRect.Width / 100.0f), 0, backgroundRect.Width);
            }
        }

        /// <summary>
        /// The draw function for the health bar needs to be in between a Spritebatch.Begin() and Spritebatch.End()
        /// </summary>
        /// <param name="batch"></param>
        public virtual void Draw(SpriteBatch batch)
        {
            if (isHidden)
            {
                return;
            }
            // The background is drawn 0.02 deeper and the bar 0.01 deeper than the borders, so the
            // order is background, bar, border when the batch sorts by depth.
            drawSprite(batch, whitePixel, backgroundRect, backColor, layerDepth + .02f);
            drawSprite(batch, borderLeftSprite, borderLeftRect, borderColor, layerDepth);
            drawSprite(batch, borderRightSprite, borderRightRect, borderColor, layerDepth);
            drawSprite(batch, borderMiddleSprite, borderTopRect, borderColor, layerDepth);
            // The same middle texture flipped vertically so the bottom edge mirrors the top.
            drawSprite(batch, borderMiddleSprite, borderBottomRect, borderColor, layerDepth, SpriteEffects.FlipVertically);
            drawSprite(batch, whitePixel, barRect, barColor, layerDepth + .01f);
        }

        private void drawSprite(SpriteBatch batch, Texture2D sprite, Rectangle screenRect, Color color, float layerDepath)
        {
            drawSprite(batch, sprite, screenRect, color, layerDepath, SpriteEffects.None);
        }

        private void drawSprite(SpriteBatch batch, Texture2D sprite, Rectangle screenRect, Color color, float layerDepth, SpriteEffects effect)
        {
            batch.Draw(sprite, screenRect, null, color, 0, Vector2.Zero, effect, layerDepth);
        }
    }
}
