using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Contains convenient methods for generating user interface components, including StringWithGraphic
    /// objects, which are shared between multiple screens and other controls.
    /// </summary>
    public static class UIBuilder
    {
        /// <summary>
        /// The controller graphic resources start with a prefix
        /// </summary>
        public const string ControllerGraphicsPrefix = @"UserInterface/ControllerButtons/xboxController";
        /// <summary>
        /// The directory holding all of the keyboard key graphics files
        /// </summary>
        /// <remarks>
        /// This is a public directive since the graphics aren't always loaded by passing in just the key press.
        /// Certain situations require passing the key to the control's constructor instead.
        /// </remarks>
        public const string KeyboardKeyDirectory = @"UserInterface/KeyboardKeys/";

        /// <summary>
        /// Takes the Xbox Controller A button graphic with "Press" and "To Continue" and couples it together into 
        /// a single StringWithGraphic control for easy usage.
        /// </summary>
        /// <param name="content">The ContentManager to load the graphics from.</param>
        /// <param name="font">The SpriteFont used to display the String portion of the StringWithGraphic control.</param>
        /// <returns>A prepared control.</returns>
        public static StringWithGraphic BuildPressAContinue(ContentManager content, SpriteFont font)
        {
            // Loads from content each call; the ContentManager returns its cached texture for
            // repeated names.
            StringWithGraphic pressAContinue = BuildStringWithGraphic(font);
            pressAContinue.Graphic = LoadControllerGraphic(content, "ButtonA");
            pressAContinue.PreGraphicString = "Press ";
            pressAContinue.PostGraphicString = " To Continue";
            return pressAContinue;
        }

        #region Build StringWithGraphic
        private static StringWithGraphic BuildStringWithGraphic(SpriteFont font)
        {
            return new StringWithGraphic { Font=font, LayerDepth=0.3f};
        }
        #endregion

        #region Loading Graphics
        private static Texture2D LoadControllerGraphic(ContentManager content, string name)
        {
            // The name is appended with no separator, so "ButtonA" is joined straight onto the
            // prefix.
            return content.Load<Texture2D>(ControllerGraphicsPrefix + name);
        }
        #endregion
    }
}
