using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Intended to be used to create user interface elements that do not constantly change location, size, color, or text.
    /// Contains both alpha and depth layering (for setting it behind other elements or controlling its fade-in and fade-out).
    /// Text layered form 0 to 0.4, where 0 is drawn in front of 0.4.
    /// </summary>
    public class StaticText : TextBase
    {
        private string text;

        public StaticText()
        {
        }

        public StaticText(SpriteFont font)
            : base(font)
        {
        }

        #region Accessor methods
        /// <remarks>
        /// Use a StringTable if text boundaries need to be set and maintained.
        /// </remarks>
        public virtual string Text
        {
            get {
                return text;
            }
            set {
                text = value;
            }
        }

        /// <summary>
        /// The position and exact size that the text's screen rectangle occupies.
        /// </summary>
        public virtual Rectangle ScreenRect
        {
            get
            {
                // A null Text gives a zero-sized rectangle at Position, so layout code still
                // receives a valid location.
                Rectangle screenRectangle = new Rectangle((int)Position.X, (int)Position.Y, 0, 0);
                if (text != null)
                {
                    // Font throws if no font was given to the constructor, so measuring needs a
                    // font even though Draw of null text does not.
                    Vector2 textSize = Font.MeasureString(text);
                    screenRectangle.Width = (int)textSize.X;
                    screenRectangle.Height = (int)textSize.Y;
                }
                return screenRectangle;
            }
        }

        #endregion

        /// <summary>
        /// Prints the String stored in the Text property at the location stored
        /// in the Position property.  Nothing will be drawn if the Text property is null.
        /// </summary>
        /// <param name="batch">
        /// The SpriteBash to use for printing text.  Currently relying on the programmer
        /// to ensure it is started to avoid confusion by setting and ending it every draw step.
        /// </param>
        public virtual void Draw(SpriteBatch batch)
        {
            if (text == null)
                return;
            // Drawn at scale 1 with no rotation; size follows the font alone, matching ScreenRect.
            batch.DrawString(Font, text, Position, Color, 0, Vector2.Zero, 1, SpriteEffects, LayerDepth);
        }
    }
}
