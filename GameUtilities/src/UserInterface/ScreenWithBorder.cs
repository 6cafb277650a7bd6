/*
 * A Screen drawn inside a ScreenBox frame, with the screen's position, size, colors, alpha and
 * depth all forwarded to that box. The constructor gives the box a 1000x500 outer size, which also
 * builds its gradient, so the frame can draw at once. Draw paints the frame before the base Screen
 * draws through its transition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using GameUtilities.Input;
using GameUtilities.Sound;


namespace GameUtilities.UserInterface
{
    public class ScreenWithBorder : Screen
    {
        public ScreenWithBorder(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager) :
            base(inputLibrary, soundManager)
        {
            screenBox = new ScreenBox(content);
            screenBox.Resize(1000, 500, ResizeType.OuterSize);
        }

        public void ResizeScreen(int width, int height, ResizeType resizeType)
        {
            screenBox.Resize(width, height, resizeType);
        }

        /// <summary>
        /// Setting moves the box to the rectangle's corner and resizes it to the rectangle's outer
        /// size.
        /// </summary>
        public Rectangle ScreenRect
        {
            get { return screenBox.ScreenRectangle; }
            set
            {
                screenBox.Position = new Vector2(value.X, value.Y);
                screenBox.Resize(value.Width, value.Height, ResizeType.OuterSize);
            }
        }

        public byte OverallAlpha
        {
            get { return screenBox.OverallAlpha; }
            set { screenBox.OverallAlpha = value; }
        }

        /// <summary>
        /// The gradient color setters only store values; call RebuildGradient afterwards for them
        /// to show.
        /// </summary>
        public Color BackgroundGradientColorStart
        {
            get { return screenBox.BackgroundStartColor; }
            set { screenBox.BackgroundStartColor = value; }
        }

        public Color BackgroundGradientColorEnd
        {
            get { return screenBox.BackgroundEndColor; }
            set { screenBox.BackgroundEndColor = value; }
        }

        public void RebuildGradient()
        {
            screenBox.RebuildGradient();
        }

        public virtual Vector2 Position
        {
            get
            { return screenBox.Position; }
            set
            { screenBox.Position = value; }
        }

        /// <summary>
        /// The frame is placed 0.01 deeper than the given value, except that 0 stays 0. With 0.1
        /// the borders use 0.11 and, through Box, the background uses 0.13.
        /// </summary>
        public virtual float LayerDepth
        {
            set
            {
                if (value == 0)
                {
                    screenBox.LayerDepth = 0;
                    return;
                }
                screenBox.LayerDepth = value + 0.01f;
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            screenBox.Draw(batch);
            base.Draw(batch);
        }

        private ScreenBox screenBox;
    }
}
