using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System;

namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Intended to be used to create background images that are meant to be static and not change location, size, or sprite graphic over the course of a session.
    /// Contains both alpha and depth layering (for setting it behind other elements or controlling its fade-in and fade-out).
    /// Sprites are layered from 0 to 0.4, where 0 is drawn in front of 0.4.
    /// </summary>
    /// <remarks>
    /// Currently only part of a single spritesheet can be used.
    /// </remarks>
    public class StaticSprite
    {
        Color color = Color.White;
        Texture2D spriteSheet;
        Rectangle sourceRect;
        Rectangle screenRect;
        SpriteEffects spriteEffects;
        float depth = 0.3f;
        bool hideSprite;
        float rotation = 0;

        /// <summary>
        /// Shows the entire texture on the screen
        /// </summary>
        /// <param name="spriteSheet">Texture that will be used to draw the Sprite</param>
        /// <param name="spriteRect">The position and size of the Sprite on the screen</param>
        public void Initialize(Texture2D spriteSheet, Rectangle spriteRect)
        {
            screenRect = spriteRect;
            this.spriteSheet = spriteSheet;
            sourceRect = spriteSheet.Bounds;
        }

        /// <summary>
        /// Shows the entire texture on the screen with the position set at (0,0)
        /// </summary>
        /// <param name="sprite">Texture that will be drawn in the screen Rectangle</param>
        public void Initialize(Texture2D sprite)
        {
            // Uses the whole texture as the source and draws it unscaled, since the screen size
            // equals the texture bounds.
            spriteSheet = sprite;
            sourceRect = sprite.Bounds;
            screenRect.Width = sourceRect.Width;
            screenRect.Height = sourceRect.Height;
        }
        #region Accessor properties
        /// <summary>
        /// When true, Draw returns before touching the SpriteBatch, so a hidden sprite keeps its
        /// layout values but costs no draw call.
        /// </summary>
        public bool HideSprite
        {
            get { return hideSprite; }
            set { hideSprite = value; }
        }

        /// <summary>
        /// The position of the Sprite on the screen.  If set, it overwrites the X and Y values
        /// of the sprite's ScreenRect
        /// </summary>
        /// <remarks>
        /// Use the ScreenRect if you need access to a Rectangle instead of this position Vector2.
        /// </remarks>
        public Vector2 Position
        {
            get {
                return new Vector2(screenRect.X, screenRect.Y);
            }
            set {
                // Casting truncates toward zero, so 10.9 becomes 10 and -0.5 becomes 0; fractional
                // positions are lost.
                screenRect.X =(int)value.X;
                screenRect.Y = (int)value.Y;
            }
        }

        /// <summary>
        /// The portion of the texture sheet that will be drawn to the screen.  If the texture is visible in its
        /// entirety (meaning more than one graphic isn't packed into the texture) SourceRect
        /// will equal ScreenRect's size.
        /// </summary>
        public Rectangle SourceRect
        {
            get {
                return sourceRect;
            }
            set {
                // Only the far edges are checked; negative X or Y is not rejected. A sheet 256
                // wide accepts X=192, Width=64 (edge 256) but rejects Width=65.
                if (value.X + value.Width > spriteSheet.Width)
                    throw new ArgumentOutOfRangeException("The source rectangle's width must be less than the sprite sheet's pixel width");

                if (value.Y + value.Height > spriteSheet.Height)
                    throw new ArgumentOutOfRangeException("The source rectangle's height must be less than the sprite sheet's pixel height");
                sourceRect = value;
            }
        }

        public Rectangle TextureBounds
        {
            get {
                // Needs an assigned texture; check IsTextureAssigned first when it may be unset.
                return spriteSheet.Bounds;
            }
        }
        
        /// <summary>
        /// The exact screen rectangle that the sprite is drawn in, not the source rectangle.
        /// </summary>
        /// <remarks>
        /// The rectangle is set in the intialize method, but can be overwritten during playtime
        /// to update the sprite's location on the screen.
        /// </remarks>
        public Rectangle ScreenRect
        {
            get {
                return screenRect;
            }
            set {
                screenRect = value;
            }
        }

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public byte Alpha
        {
            get {
                return color.A;
            }
            set {
                // Changes only the alpha byte of the tint, leaving RGB as set through Color.
                color.A = value;
            }
        }

        public float LayerDepth
        {
            get { return depth; }
            set {
                //depth can't be negative
                if (value < 0)
                    value = 0;

                depth = value;
            }
        }

        public SpriteEffects SpriteEffects
        {
            get { return spriteEffects; }
            set { spriteEffects = value; }
        }
        #endregion

        public bool IsTextureAssigned
        {
            get { return spriteSheet != null; }
        }

        public void Draw(SpriteBatch batch)
        {
            if (hideSprite)
                return;

            // Source and destination sizes may differ, so the sprite is stretched to screenRect.
            // Rotation pivots on the top-left corner because the origin is Vector2.Zero.
            batch.Draw(spriteSheet, screenRect, sourceRect, color, rotation, Vector2.Zero, spriteEffects, depth);
        }
    }
}
