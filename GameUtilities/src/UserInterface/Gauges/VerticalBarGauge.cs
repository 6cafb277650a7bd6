using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Gauges
{
    /// <summary>
    /// This is a visual representation of a value in a game ex. remaining thrust or oxygen.
    /// </summary>
    public class VerticalBarGauge : Gauge
    {
        private StaticSprite gaugeBackground;
        /// <summary>
        /// The bar is always created; the background exists only when a texture is given, so every
        /// use of it checks for null.
        /// </summary>
        private StaticSprite gaugeBar = new StaticSprite();
        private Vector2 gaugeBarOffset;
        private Vector2 gaugePosition;

        /// <summary>
        /// This is a constructor for a VerticalBarGauge, creates the two parts of the gauge
        /// the bar and the background. The background texture does not have to be supplied.
        /// </summary>
        /// <param name="gaugeBackgroundTexture">
        /// The texture for the background of the gauge.
        /// This is optional and null will cause no background to be displayed.
        /// </param>
        /// <param name="gaugeBarTexture">
        /// This is the texture for the bar, this has to be supplied.
        /// </param>
        public VerticalBarGauge(Texture2D gaugeBackgroundTexture, Texture2D gaugeBarTexture)
        {
            if (gaugeBackgroundTexture != null)
            {
                gaugeBackground = new StaticSprite();
                gaugeBackground.Initialize(gaugeBackgroundTexture);
            }
            gaugeBar.Initialize(gaugeBarTexture);
        }

        #region Property

        /// <summary>
        /// The Position of the Upper Left corner of the Gauge
        /// </summary>
        public Vector2 Position
        {
            set
            {
                gaugePosition = value;
                if (gaugeBackground != null)
                {
                    gaugeBackground.Position = value;
                }
                // The bar takes its offset at the moment Position is set, so GaugeBarOffset must
                // be assigned first.
                gaugeBar.Position = value + gaugeBarOffset;
            }
            get
            {
                return gaugePosition;
            }
        }

        /// <summary>
        /// The ScreenRect of the gauge background.
        /// </summary>
        public Rectangle ScreenRect
        {
            get
            {
                if (gaugeBackground != null)
                {
                    return gaugeBackground.ScreenRect;
                }
                return gaugeBar.ScreenRect;
            }
        }

        /// <summary>
        /// This is the depth of the gauge, think if it as how close it is to the front of the screen.
        /// Needs to be between 0.0f and 1.0f.
        /// A higher number means closer to the front.
        /// </summary>
        public float LayerDepth
        {
            set
            {
                gaugeBar.LayerDepth = value - .01f;
                if (gaugeBackground != null)
                {
                    gaugeBackground.LayerDepth = value;
                }
            }
            get
            {
                return gaugeBar.LayerDepth;
            }
        }

        /// <summary>
        /// An offset from the position property of the gauge, used to position the internal bar inside the background
        /// </summary>
        public Vector2 GaugeBarOffset
        {
            set
            {
                gaugeBarOffset = value;
            }
        }
        #endregion

        #region PercentFilled Property

        /// <summary>
        /// The percentage of which the gauge is currently filled at
        /// Should be between 0.0f and 100.0f
        /// </summary>
        public override float PercentFilled
        {
            set
            {
                base.PercentFilled = value;
                // Bar geometry is recalculated only here, so Position and offset must already be
                // set before the first value.
                setBarSize();
            }
        }


        /// <summary>
        /// Draws this gauge to the screen.
        /// </summary>
        /// <param name="batch">
        /// The currently active sprite batch.
        /// NOTE: This batch needs to be active or an exception will be thrown.
        /// </param>
        public void Draw(SpriteBatch batch)
        {
            if (gaugeBackground != null)
            {
                gaugeBackground.Draw(batch);
            }
            gaugeBar.Draw(batch);
        }
        #endregion

        #region Helper Functions

        private void setBarSize()
        {
            // Fills from the bottom: a 200 pixel texture at 30% shows 60 rows, with the source
            // starting at Y=140.
            int displayHeight = (int)(gaugeBar.TextureBounds.Height * PercentFilled / 100);
            gaugeBar.SourceRect = new Rectangle(0, gaugeBar.TextureBounds.Height - displayHeight, gaugeBar.TextureBounds.Width, displayHeight);
            // Adds the source Y to the screen Y so the shortened bar stays anchored at the gauge's
            // bottom edge.
            gaugeBar.ScreenRect = new Rectangle((int)(Position.X + gaugeBarOffset.X), (int)(Position.Y + gaugeBarOffset.Y + gaugeBar.SourceRect.Y), gaugeBar.SourceRect.Width, gaugeBar.SourceRect.Height);
        }

        #endregion
    }
}
