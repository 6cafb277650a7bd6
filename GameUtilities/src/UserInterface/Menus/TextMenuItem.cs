/*
 * A menu item that draws its string with a SpriteFont at its Position, in the active colour while
 * IsActive is true and the inactive colour otherwise. Its size is measured from the font on each
 * read, and MenuCommand returns the same string that is drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Menus
{
    public class TextMenuItem : IMenuItem, IAlphaChannel
    {
        private Vector2 position;
        private string name;
        private SpriteFont font;
        private bool isActive = true;
        private Color activeColor = Color.White;
        private Color inactiveColor = Color.Gray;
        private float layerDepth = 0.2f;

        public TextMenuItem(string name, SpriteFont font)
        {
            this.name = name;
            this.font = font;
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        public byte Alpha
        {
            get
            {
                return activeColor.A;
            }
            // Writes the alpha into both colours so an item keeps its transparency when it turns
            // inactive; the getter reads only the active colour. Setting ActiveColor or
            // InactiveColor later replaces that colour's alpha too.
            set
            {
                activeColor.A = value;
                inactiveColor.A = value;
            }
        }

        public float LayerDepth
        {
            get
            {
                return layerDepth;
            }
            set
            {
                layerDepth = value;
            }
        }

        public Color ActiveColor
        {
            get
            {
                return activeColor;
            }
            set
            {
                activeColor = value;
            }
        }

        public Color InactiveColor
        {
            get
            {
                return inactiveColor;
            }
            set
            {
                inactiveColor = value;
            }
        }

        public string MenuCommand
        {
            get
            {
                return name;
            }
        }

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                isActive = value;
            }
        }

        public int ScreenWidth
        {
            get
            {
                // Measured on every call and truncated toward zero, so a 52.7-pixel string reports
                // 52.
                return (int)font.MeasureString(name).X;
            }
        }

        public int ScreenHeight
        {
            get
            {
                return (int)font.MeasureString(name).Y;
            }
        }

        public void Update(GameTime gameTime)
        {
        }

        public void Draw(SpriteBatch batch)
        {
            // Drawn at scale 1 with no rotation and the origin at the top-left, so Position is the
            // text's top-left corner and ScreenWidth and ScreenHeight give its extent.
            batch.DrawString(font, name, position, getCurrentColor(),
                0, Vector2.Zero, 1, SpriteEffects.None, layerDepth);
        }

        private Color getCurrentColor()
        {
            if (isActive)
            {
                return activeColor;
            }
            return inactiveColor;
        }
    }
}
