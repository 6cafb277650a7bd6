using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System;

namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Base class for static text displays.  Contains the most common properties of each.
    /// </summary>
    public class TextBase
    {
        private Color color = Color.White;
        private Vector2 position;
        private SpriteEffects spriteEffects;
        private SpriteFont font;
        /// <summary>
        /// Defaults to 0, the frontmost layer, unless set.
        /// </summary>
        private float layerDepth;

        /// <summary>
        /// Constructor that requires font
        /// </summary>
        /// <param name="font">
        /// The font used to call MeasurtString()</param>
        public TextBase(SpriteFont font)
        {
            this.font = font;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TextBase()
        {
            
        }

        #region Accessor methods
        public Vector2 Position
        {
            get {
                return position;
            }
            set {
                position = value;
            }
        }

        public SpriteFont Font
        {
            get {
                // Fails on read rather than in the setterless constructor, so a font-less instance
                // fails at its first measure or draw.
                if (font == null)
                    throw new ArgumentNullException("font");
                return font;
            }
        }

        public Color Color
        {
            get {
                return color;
            }
            set {
                color = value;
            }
        }

        public SpriteEffects SpriteEffects
        {
            get { return spriteEffects; }
            set { spriteEffects = value; }
        }

        public float LayerDepth
        {
            get {
                return layerDepth;
            }
            set {
                layerDepth = value;
            }
        }

        /// <summary>
        /// Convenience class to access the color's individual channels
        /// </summary>
        public virtual byte Alpha
        {
            get {
                return color.A;
            }
            set {
                color.A = value;
            }
        }
        #endregion
    }
}
