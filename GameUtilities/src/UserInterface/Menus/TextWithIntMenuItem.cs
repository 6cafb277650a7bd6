using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.Menus
{
    /// <summary>
    /// Menu entry that draws an optional icon and a label on the left and a right-aligned count,
    /// tinted by whether it is active.
    /// </summary>
    public class TextWithIntMenuItem:IMenuItem
    {
        private Vector2 position;
        private Texture2D sprite;
        private SpriteFont font;
        private bool isActive;
        private string name;
        private int quantity;
        /// <summary>
        /// Total width in pixels; the count is right-aligned against position.X plus this width.
        /// </summary>
        private int width = 280;
        private int height = 35;
        private float layerDepth = 0.2f;
        /// <summary>
        /// Cached text of the quantity so Draw does not format the number every frame; kept in step
        /// by the Quantity setter.
        /// </summary>
        private string quantityString = "0";
        private Color activeColor = Color.White;
        private Color inactiveColor = Color.Gray;
        private Color spriteColor = Color.White;

        /// <summary>
        /// Constructor for a TextWithIntMenuItem, Sets the font for the TextWithIntMenuItem to use to draw string
        /// </summary>
        /// <param name="font"></param>
        public TextWithIntMenuItem(SpriteFont font)
        {
            this.font = font;
        }

        #region Property's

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

        /// <summary>
        /// Sets the same alpha on the active, inactive and icon colours so the whole entry fades
        /// together; the getter reports only the active colour's alpha.
        /// </summary>
        public byte Alpha
        {
            set
            {
                activeColor.A = value;
                inactiveColor.A = value;
                spriteColor.A = value;
            }
            get
            {
                return activeColor.A;
            }
        }

        public string Name
        {
            get { return name; }
        }

        public bool IsActive
        {
            set
            {
                isActive = value;
            }
            get
            {
                return isActive;
            }
        }

        public int ScreenWidth
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        public int ScreenHeight
        {
            get
            {
                return height;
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

        public int Quantity
        {
            set
            {
                quantity = value;
                // Formatted with the current culture, so digit grouping and symbols follow the
                // user's locale.
                quantityString = value.ToString(CultureInfo.CurrentCulture);
            }
            get
            {
                return quantity;
            }
        }

        #endregion

        /// <summary>
        /// Intializes the Text for the menu item
        /// </summary>
        /// <param name="name"></param>
        /// <param name="quantity"></param>
        public void Initialize(string name, int quantity)
        {
            this.name = name;
            // Goes through the property rather than the field so the cached quantity string is
            // refreshed too.
            Quantity = quantity;
        }

        /// <summary>
        /// Intializes the Text and icon for the menu item
        /// </summary>
        /// <param name="name"></param>
        /// <param name="icon"></param>
        /// <param name="quantity"></param>
        public void Initialize(string name, Texture2D icon, int quantity)
        {
            sprite = icon;
            // Stores the icon first and then shares the text setup with the two-argument overload.
            Initialize(name, quantity);
        }

        /// <summary>
        /// Update the MenuItem
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Renders the MenuItem
        /// </summary>
        /// <param name="batch"></param>
        public void Draw(SpriteBatch batch)
        {
            if (sprite != null)
            {
                batch.Draw(sprite, position, null, spriteColor, 0, Vector2.Zero, 1, SpriteEffects.None, layerDepth);
            }

            Vector2 textPos = position;
            if (sprite != null)
            {
                // The label starts after the icon's width plus a 5 pixel gap, e.g. a 32 pixel icon
                // at X=100 puts the label at X=137.
                textPos.X += sprite.Width;
            }
            textPos.X += 5;
            drawString(batch, name, textPos);

            // Right-aligns the count: with width 280 at X=100 and a count measuring 20 pixels
            // wide, it is drawn at X=360.
            textPos.X = position.X + width - font.MeasureString(quantityString).X;
            // A quantity of -1 hides the count and shows only the label.
            if (quantity != -1)
            {
                drawString(batch, quantityString, textPos);
            }
        }

        #region Helper Functions

        /// <summary>
        /// This will draw a string for the MenuItem class.
        /// </summary>
        /// <param name="batch"></param>
        /// <param name="text"></param>
        /// <param name="textPos"></param>
        private void drawString(SpriteBatch batch, string text, Vector2 textPos)
        {
            batch.DrawString(font, text, textPos, getCurrentColor(), 0, Vector2.Zero, 1, SpriteEffects.None,
                             layerDepth);
        }

        /// <summary>
        /// This function will get the color of the menu item based on its active status
        /// </summary>
        /// <returns></returns>
        private Color getCurrentColor()
        {
            if (isActive)
            {
                return activeColor;
            }
            return inactiveColor;
        }
        #endregion
    }
}
