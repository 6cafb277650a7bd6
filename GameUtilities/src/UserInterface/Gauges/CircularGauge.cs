using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Gauges
{
    /// <summary>
    /// This is a visual representation of a value in a game ex. remaining thrust or oxygen.
    /// </summary>
    public class CircularGauge : Gauge
    {
        /// <summary>
        /// Needle and background are separate sprites so only the needle rotates.
        /// </summary>
        private StaticSprite needleSprite = new StaticSprite();
        private StaticSprite backgroundSprite = new StaticSprite();
        private float minRadian;
        /// <summary>
        /// Defaults to a full turn (2π), so 0% to 100% sweeps the needle once around the dial.
        /// </summary>
        private float maxRadian = MathHelper.TwoPi;
        private Vector2 needleGaugeOffset;

        /// <summary>
        /// This is a constructor for a CircularGauge, creates the two parts of the gauge
        /// the needle and the background.
        /// </summary>
        /// <param name="needleTexture">
        /// The texture for the needle of the gauge.
        /// </param>
        /// <param name="backgroundTexture">
        /// The texture for the background of the gauge.
        /// </param>
        public CircularGauge(Texture2D needleTexture, Texture2D backgroundTexture)
        {
            needleSprite.Initialize(needleTexture);
            backgroundSprite.Initialize(backgroundTexture);
        }

        #region Property
        /// <summary>
        /// Offset of the needle to position it in right spot within the gauge background
        /// </summary>
        public Vector2 NeedleGaugeOffset
        {
            set
            {
                needleGaugeOffset = value;
            }
            get
            {
                return needleGaugeOffset;
            }
        }

        /// <summary>
        /// The radian value of the gauge when it is at empty (0%)
        /// </summary>
        public float MinGaugeRadians
        {
            set
            {
                minRadian = value;
            }
            get
            {
                return minRadian;
            }
        }

        /// <summary>
        /// The radian value of the gauge when it is at full (100%)
        /// </summary>
        public float MaxGaugeRadians
        {
            set
            {
                maxRadian = value;
            }
            get
            {
                return maxRadian;
            }
        }

        /// <summary>
        /// The Position of the Upper Left corner of the Gauge
        /// </summary>
        public Vector2 Position
        {
            set
            {
                backgroundSprite.Position = value;
                // The needle takes its offset at the moment Position is set, so NeedleGaugeOffset
                // must be assigned before Position.
                needleSprite.Position = value + needleGaugeOffset;
            }
            get
            {
                return backgroundSprite.Position;
            }
        }

        /// <summary>
        /// The ScreenRect of the gauge background.
        /// </summary>
        public Rectangle ScreenRect
        {
            get
            {
                return backgroundSprite.ScreenRect;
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
                // The needle is placed 0.01 below the background depth so the two always sit in a
                // fixed order.
                needleSprite.LayerDepth = value - .01f;
                backgroundSprite.LayerDepth = value;
            }
            get
            {
                return needleSprite.LayerDepth;
            }
        }

        /// <summary>
        /// The current rotation amount of the needle in the gauge
        /// </summary>
        public float CurrentRotation
        {
            get { return needleSprite.Rotation; }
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
                // Passes the clamped base value rather than the raw argument, so the needle never
                // leaves the min to max range.
                rotateNeedle(PercentFilled);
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
            backgroundSprite.Draw(batch);
            needleSprite.Draw(batch);
        }
        #endregion

        #region Helper Functions

        private void rotateNeedle(float percentFilled)
        {
            double range = MaxGaugeRadians - MinGaugeRadians;
            // Linear map from percent to angle; for example min 0, max 2π and 50% give π radians.
            double rotation = (percentFilled * range) / 100.0 + MinGaugeRadians;
            needleSprite.Rotation = (float)(rotation);
        }

        #endregion
    }
}
