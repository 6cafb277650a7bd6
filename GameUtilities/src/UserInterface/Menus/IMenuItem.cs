/*
 * Declares what a menu needs from an item: an active flag, a layer depth and position it can set,
 * a read-only screen size, and Update and Draw calls each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Menus
{
    /// <summary>
    /// Represents a menu item screen element.
    /// </summary>
    public interface IMenuItem
    {
        bool IsActive { get; set; }

        float LayerDepth { get; set; }

        Vector2 Position { get; set; }

        int ScreenWidth { get; }

        int ScreenHeight { get; }

        void Update(GameTime gameTime);

        void Draw(SpriteBatch batch);
    }
}
