/*
 * Draws a pointer from a sprite sheet split into two equal halves side by side. The left half
 * shows while the selector is available and the right half after SetUnableSelect. Position, depth,
 * alpha and sprite effects pass straight through to the wrapped StaticSprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Menus
{
    /// <summary>
    /// A selector is a mechanism used for indicating a menu item has been
    /// selected.
    /// </summary>
    public class Selector
    {
        private StaticSprite sprite = new StaticSprite();
        private bool isAvailable = true;

        public Selector(Texture2D spriteSheet)
        {
            sprite.Initialize(spriteSheet);
            sprite.LayerDepth = .1f;
            // The on-screen size is one frame, half the sheet's width; integer division makes a
            // 33-pixel-wide sheet give 16. Example: a 64x32 sheet gives a 32x32 frame.
            sprite.ScreenRect = new Rectangle(0, 0, spriteSheet.Width / 2,
                spriteSheet.Height);
            // Starts available, showing the left frame.
            SetAbleSelect();
        }

        public byte Alpha
        {
            get
            {
                return sprite.Alpha;
            }
            set
            {
                sprite.Alpha = value;
            }
        }

        public bool IsAvailable
        {
            get
            {
                return isAvailable;
            }
        }

        public Rectangle ScreenRect
        {
            get
            {
                return sprite.ScreenRect;
            }
        }

        public Vector2 Position
        {
            get
            {
                return sprite.Position;
            }
            set
            {
                sprite.Position = value;
            }
        }

        public float LayerDepth
        {
            get
            {
                return sprite.LayerDepth;
            }
            set
            {
                sprite.LayerDepth = value;
            }
        }

        public SpriteEffects SpriteEffects
        {
            get
            {
                return sprite.SpriteEffects;
            }
            set
            {
                sprite.SpriteEffects = value;
            }
        }

        public void Draw(SpriteBatch batch)
        {
            sprite.Draw(batch);
        }

        public void SetAbleSelect()
        {
            isAvailable = true;
            // The source rectangle must be set after ScreenRect, because it copies the frame size
            // from it.
            sprite.SourceRect = new Rectangle(0, 0, sprite.ScreenRect.Width,
                sprite.ScreenRect.Height);
        }

        public void SetUnableSelect()
        {
            isAvailable = false;
            // The source rectangle starts one frame width in, at 32 for the 64x32 example above.
            sprite.SourceRect = new Rectangle(sprite.ScreenRect.Width, 0,
                sprite.ScreenRect.Width, sprite.ScreenRect.Height);
        }
    }
}
