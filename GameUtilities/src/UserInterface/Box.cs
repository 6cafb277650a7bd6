/*
 * Draws a framed panel from a corner sheet split into four quadrants, two stretchable edge strips
 * and a generated gradient background. The constructor loads the textures and cuts the corner
 * rectangles. Resize or RebuildGradient must run before the background can be drawn, because
 * backgroundTexture starts null. Subclasses implement Draw by calling the protected helpers, which
 * place each piece relative to screenRectangle. Borders use LayerDepth and the background a
 * slightly larger depth. Position moves the box without resizing, and the color setters only store
 * values that reach the background on the next gradient rebuild.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace GameUtilities.UserInterface
{
    public abstract class Box
    {
        /// <summary>
        /// The background gradient runs from this start color to backEndColor, both with alpha 240
        /// by default; a change shows only after the next RebuildGradient or Resize.
        /// </summary>
        protected Color backStartColor = new Color(100, 100, 100, 240);
        protected Color backEndColor = new Color(0, 0, 0, 240);
        protected Color borderColor = new Color(255, 255, 255, 255);

        /// <summary>
        /// One sheet holding all four corner images as equal quadrants; the cornerX rectangles are
        /// source rectangles into it.
        /// </summary>
        protected Texture2D borderCorners;
        /// <summary>
        /// Edge strips stretched to length: borderTop serves both the top and bottom edges,
        /// borderLeft both the left and right edges.
        /// </summary>
        protected Texture2D borderTop, borderLeft;
        protected Texture2D backgroundTexture;

        /// <summary>
        /// Outer bounds of the whole box in screen pixels, border included.
        /// </summary>
        protected Rectangle screenRectangle;
        protected Rectangle cornerTopLeft, cornerTopRight, cornerBottomLeft, cornerBottomRight;

        /// <summary>
        /// Depth passed to every border draw; DrawBackground derives the background depth from it.
        /// </summary>
        private float layerDepth = 0.1f;
        /// <summary>
        /// Tint used only for the background; OverallAlpha writes its alpha, so fading it leaves
        /// the border at borderColor.
        /// </summary>
        private Color backgroundTotalColor = Color.White;

        public Box(ContentManager content)
        {
            borderCorners = content.Load<Texture2D>("UserInterface/BorderCorners");
            borderTop = content.Load<Texture2D>("UserInterface/BorderTop");
            borderLeft = content.Load<Texture2D>("UserInterface/BorderLeft");

            // The corner sheet is cut into quadrants by halving its size: a 32x32 sheet gives four
            // 16x16 source rectangles, and odd sizes round down.
            int cornerWidth = borderCorners.Width / 2;
            int cornerHeight = borderCorners.Height / 2;
            cornerTopLeft = new Rectangle(0, 0, cornerWidth, cornerHeight);
            cornerTopRight = new Rectangle(cornerWidth, 0, cornerWidth, cornerHeight);
            cornerBottomLeft = new Rectangle(0, cornerHeight, cornerWidth, cornerHeight);
            cornerBottomRight = new Rectangle(cornerWidth, cornerHeight, cornerWidth, cornerHeight);
        }

        public Rectangle ScreenRectangle
        { get { return screenRectangle; } }

        /// <summary>
        /// Setting truncates each coordinate toward zero, so 10.7 becomes 10; the width and height
        /// are kept.
        /// </summary>
        public virtual Vector2 Position
        {
            get
            {
                return new Vector2(screenRectangle.X, screenRectangle.Y);
            }
            set
            {
                screenRectangle.X = (int)value.X;
                screenRectangle.Y = (int)value.Y;
            }
        }

        public abstract void Draw(SpriteBatch batch);

        /// <summary>
        /// Replaces backgroundTexture with a gradient sized to the current screen rectangle. It is
        /// needed after a color change, and after a size change made without Resize.
        /// </summary>
        public void RebuildGradient()
        {
            backgroundTexture = UIHelper.CreateGradient(screenRectangle.Width, screenRectangle.Height, BackgroundStartColor, BackgroundEndColor);
        }

        
        /// <summary>
        /// ContentSize treats width and height as the inner area and adds the corner sizes; any
        /// other ResizeType takes them as the outer size. Either way the gradient is rebuilt to
        /// match the new size.
        /// </summary>
        public virtual void Resize(int width, int height, ResizeType resizeType)
        {
            if (resizeType == ResizeType.ContentSize)
            {
                ResizeToContent(width, height);
            }
            else
            {
                ResizeToOuterDimensions(width, height);
            }

            RebuildGradient();
        }

        /// <summary>
        /// Height of a box with no content: the top and bottom corner heights combined.
        /// BoxEmptyWidth does the same for width.
        /// </summary>
        public int BoxEmptyHeight
        { get { return cornerTopLeft.Height + cornerBottomLeft.Height; } }

        public int BoxEmptyWidth
        { get { return cornerTopLeft.Width + cornerTopRight.Width; } }

        /// <summary>
        /// Area inside the corners: with 16x16 corners, a 200x100 box at (10,20) gives (26,36)
        /// sized 168x68.
        /// </summary>
        public Rectangle ContentRectangle
        {
            get
            {
                return new Rectangle(screenRectangle.X + cornerTopLeft.Width, screenRectangle.Y + cornerTopLeft.Height,
                    screenRectangle.Width - cornerTopLeft.Width - cornerTopRight.Width,
                    screenRectangle.Height - cornerTopLeft.Height - cornerBottomLeft.Height);
            }
        }

        public int TopBorderWidth
        { get { return borderTop.Width; } }

        public int TopBorderHeight
        { get { return borderTop.Height; } }

        public Color BackgroundStartColor
        {
            get { return backStartColor; }
            set { backStartColor = value; }
        }

        public Color BackgroundEndColor
        {
            get { return backEndColor; }
            set { backEndColor = value; }
        }

        /// <summary>
        /// Reads and writes only the alpha of the background tint; the borders keep borderColor.
        /// </summary>
        public byte OverallAlpha
        {
            get { return backgroundTotalColor.A; }
            set { backgroundTotalColor.A = value; }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        // these are the methods we call within the draw method
        protected void DrawBottomLeftCorner(SpriteBatch batch)
        {
            // Anchored so the corner's bottom edge sits on the box's bottom edge.
            Vector2 location = new Vector2(screenRectangle.X, screenRectangle.Bottom - cornerBottomLeft.Height);
            batch.Draw(borderCorners, location, cornerBottomLeft, borderColor, 
                0, Vector2.Zero, 1, SpriteEffects.None, LayerDepth);
        }
        protected void DrawBottomRightCorner(SpriteBatch batch)
        {
            Vector2 location = new Vector2(screenRectangle.Right - cornerBottomRight.Width,
                screenRectangle.Bottom - cornerBottomRight.Height);
            batch.Draw(borderCorners, location, cornerBottomRight, borderColor, 
                0, Vector2.Zero, 1, SpriteEffects.None, LayerDepth);
        }
        /// <summary>
        /// height is the stretched length of the strip, which starts just below the top-left
        /// corner; ScreenBox passes the box height minus both corner heights.
        /// </summary>
        protected void DrawBorderLeft(SpriteBatch batch, int height)
        {
            Rectangle drawRectangle = new Rectangle(screenRectangle.X,
                    screenRectangle.Y + cornerTopLeft.Height, borderLeft.Width, height);

            DrawBorderSide(batch, borderLeft, drawRectangle);
        }
        /// <summary>
        /// Mirrors DrawBorderLeft with the same borderLeft texture, placed flush with the right
        /// edge.
        /// </summary>
        protected void DrawBorderRight(SpriteBatch batch, int height)
        {
            Rectangle drawRectangle = new Rectangle(screenRectangle.Right - borderLeft.Width,
                    screenRectangle.Y + cornerTopRight.Height, borderLeft.Width, height);

            DrawBorderSide(batch, borderLeft, drawRectangle);
        }
        /// <summary>
        /// Reuses the top strip texture, anchored to the bottom edge and starting after the
        /// bottom-left corner.
        /// </summary>
        protected void DrawBorderBottom(SpriteBatch batch, int width)
        {
            Rectangle drawRectangle = new Rectangle(screenRectangle.X + cornerBottomLeft.Width,
                    screenRectangle.Bottom - borderTop.Height, width, borderTop.Height);

            DrawBorderSide(batch, borderTop, drawRectangle);
        }
        protected void DrawBorderTopLeft(SpriteBatch batch)
        {
            Vector2 location = new Vector2(screenRectangle.X, screenRectangle.Y);
            batch.Draw(borderCorners, location, cornerTopLeft, borderColor,
                0, Vector2.Zero, 1, SpriteEffects.None, LayerDepth);
        }
        protected void DrawBorderTopRight(SpriteBatch batch)
        {
            Vector2 location = new Vector2(screenRectangle.Right - cornerTopRight.Width, screenRectangle.Y);
            batch.Draw(borderCorners, location, cornerTopRight, borderColor,
                0, Vector2.Zero, 1, SpriteEffects.None, LayerDepth);
        }
        /// <summary>
        /// Stretches the whole texture into screenRect, tinted with borderColor.
        /// </summary>
        protected void DrawBorderSide(SpriteBatch batch, Texture2D texture, Rectangle screenRect)
        {
            batch.Draw(texture, screenRect, texture.Bounds, borderColor, 0, Vector2.Zero,
                SpriteEffects.None, LayerDepth);
        }
        /// <summary>
        /// The background is inset 4 pixels on every side so it sits under the border. Its depth is
        /// LayerDepth plus 0.02, so 0.1 gives 0.12, except that a LayerDepth of exactly 0 leaves
        /// the background at 0.
        /// </summary>
        protected void DrawBackground(SpriteBatch batch)
        {
            Rectangle backgroundRect = new Rectangle(screenRectangle.X + 4, screenRectangle.Y + 4,
                screenRectangle.Width - 8, screenRectangle.Height - 8);
            float depth = 0;

            if (LayerDepth != 0)
            {
                depth = layerDepth + 0.02f;
            }
            batch.Draw(backgroundTexture, backgroundRect, null, backgroundTotalColor, 0, Vector2.Zero, 
                SpriteEffects.None, depth);
        }
        protected void DrawBorderTop(SpriteBatch batch, int width)
        {
            Rectangle drawRectangle = new Rectangle(screenRectangle.X + cornerTopLeft.Width,
                    screenRectangle.Y, width, borderTop.Height);

            DrawBorderSide(batch, borderTop, drawRectangle);
        }
        /// <summary>
        /// Adds the corner sizes to the content size: content of 100x50 with 16x16 corners gives a
        /// 132x82 box. The position is kept.
        /// </summary>
        private void ResizeToContent(int width, int height)
        {
            screenRectangle = new Rectangle(screenRectangle.X, screenRectangle.Y,
                width + cornerTopLeft.Width + cornerTopRight.Width,
                height + cornerTopLeft.Height + cornerBottomLeft.Height);
        }
        /// <summary>
        /// The position is kept and only the outer size changes.
        /// </summary>
        private void ResizeToOuterDimensions(int width, int height)
        {
            screenRectangle = new Rectangle(screenRectangle.X, screenRectangle.Y, width, height);
            RebuildGradient();
        }
    }
}
