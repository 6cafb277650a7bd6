/*
 * Extends the status bar so its fill colour follows its state. On each PercentFilled set,
 * StatusBar first resizes the bar, then setBarColor picks the wait colour while IsWaiting, the
 * filled colour at 100 percent, and the filling colour otherwise.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Gauges
{
    public class ProgressBar : StatusBar
    {
        private Color fillingColor = Color.Red;
        private Color barFilledColor = Color.Green;
        private Color barWaitColor = Color.Brown;
        private bool isWaiting;

        public ProgressBar(GraphicsDevice graphicsDevice, ContentManager content, int maxBarWidth)
            : base(graphicsDevice, content, maxBarWidth)
        {
        }

        public Color WaitColor
        {
            get
            {
                return barWaitColor;
            }
            set
            {
                barWaitColor = value;
            }
        }

        public Color FilledColor
        {
            get
            {
                return barFilledColor;
            }
            set
            {
                barFilledColor = value;
            }
        }

        /// <summary>
        /// Changing this alone does not recolour the bar; the colour updates on the next
        /// PercentFilled set.
        /// </summary>
        public bool IsWaiting
        {
            get { return isWaiting; }
            set { isWaiting = value; }
        }

        public Color FillingColor
        {
            get { return fillingColor; }
            set { fillingColor = value; }
        }

        public override void ResetBar()
        {
            base.ResetBar();
            // Only the bar width and the wait flag clear here; the stored percent and current
            // colour stay until PercentFilled is next set.
            isWaiting = false;
        }

        public override float PercentFilled
        {
            set
            {
                base.PercentFilled = value;
                setBarColor();
            }
        }
        private void setBarColor()
        {
            if (IsWaiting)
            {
                base.BarColor = barWaitColor;
                return;
            }
            // The clamped percent must equal 100 exactly: 99.9 keeps the filling colour, while 150
            // clamps to 100 and counts as full.
            if (IsGaugeFull)
            {
                base.BarColor = barFilledColor;
                return;
            }
            base.BarColor = fillingColor;
        }
    }
}
