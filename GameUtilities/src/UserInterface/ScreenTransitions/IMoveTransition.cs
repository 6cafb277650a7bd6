using Microsoft.Xna.Framework;

namespace GameUtilities.UserInterface.ScreenTransitions
{
    /// <summary>
    /// Declares an interface for the "move transition" (a transition that
    /// involves moving the screen on and off).
    /// </summary>
    public interface IMoveTransition
    {
        /// <summary>
        /// Position and screen size are enough to move a screen on or off the visible area.
        /// </summary>
        Vector2 Position { get; set; }

        int ScreenWidth { get; }

        int ScreenHeight { get; }
    }
}
