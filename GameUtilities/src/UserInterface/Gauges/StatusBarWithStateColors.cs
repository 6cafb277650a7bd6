/*
 * Colours the status bar by gauge status. After the base setter resizes the bar and recomputes the
 * status, a warning selects WarningColor, a caution selects CautionColor, and anything else gets
 * the standard colour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Gauges
{
    public class StatusBarWithStateColors : StatusBar
    {
        private Color standardBarColor;
        public StatusBarWithStateColors(GraphicsDevice graphicsDevice, ContentManager content, int maxBarWidth)
            : base(graphicsDevice, content, maxBarWidth)
        {
            standardBarColor =Color.Green;
            CautionColor = Color.Yellow;
            WarningColor = Color.Red;
        }

        /// <summary>
        /// Reads and writes the standard colour, not the colour drawn. The drawn colour is set
        /// through base.BarColor below, so a new value shows only after the next PercentFilled set.
        /// </summary>
        public override Color BarColor
        {
            get
            {
                return standardBarColor;
            }
            set
            {
                standardBarColor = value;
            }
        }

        public Color CautionColor { get; set; }

        public Color WarningColor { get; set; }

        public override float PercentFilled
        {
            set
            {
                base.PercentFilled = value;
                // For a LowValue gauge with the default thresholds of 10 and 25, a value of 8
                // gives WarningColor, 20 gives CautionColor, and 60 gives the standard colour.
                if (GaugeStatus == GaugeStatus.Warning)
                {
                    base.BarColor = WarningColor;
                }
                else if (GaugeStatus == GaugeStatus.Caution)
                {
                    base.BarColor = CautionColor;
                }
                else
                {
                    base.BarColor = standardBarColor;
                }
            }
        }
    }
}
