using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;


namespace TunnelLords.Menus
{
    /// <summary>
    /// Displays an item in inventory, which includes name, icon, count, value
    /// per item, and the total value of all such items.
    /// </summary>
    internal class InventoryItem : IMenuItem
    {
        #region Field Region

        /// <summary>
        /// Icons and row height are drawn at 75% of the mineral's size. A 64-pixel mineral gives 48
        /// pixels.
        /// </summary>
        const float mineralSizeRatio = 0.75f;

        readonly Mineral mineral;
        readonly StaticSprite mineralSprite = new StaticSprite();
        readonly StaticText mineralName;
        readonly StaticText mineralCount;
        readonly StaticText mineralValue;
        readonly StaticText mineralTotalValue;
        Vector2 position;
        int mineralQuantity;
        float layerDepth = 0.02f;

        #endregion

        #region Initialization Methods

        public InventoryItem(Mineral mineral, int count, SpriteFont font)
        {
            this.mineral = mineral;

            mineralName = prepareText(font, mineral.Name);
            mineralCount = prepareText(font,
                UIHelper.FormatInt(count));

            mineralQuantity = count;

            mineralValue = prepareText(
                font, "$" + UIHelper.FormatInt(mineral.Value));
            // The total is value times count in int. For example, $15 each times 4 gives $60.
            mineralTotalValue = prepareText(font, "$" + UIHelper.FormatInt(mineral.Value * count));

            mineralSprite.Initialize(mineral.Texture);
            mineralSprite.ScreenRect = new Rectangle(
                0, 0, mineralWidth, mineralHeight);

            // Setting through the property pushes the initial depth to every child element.
            LayerDepth = layerDepth;
        }

        #endregion

        #region Accessor Methods

        public string MineralName
        {
            get { return mineral.Name; }
        }

        public int Quantity
        {
            get { return mineralQuantity; }
        }

        #endregion

        #region IMenuItemMembers

        public bool IsActive { get; set; }

        /// <summary>
        /// The width, including the title, count, and total value.
        /// </summary>
        public int ScreenWidth
        {
            get
            {
                // Ignore the mineralSprite for now, and return the widest
                // element.
                return mineralTotalValue.ScreenRect.Right;
            }
        }

        /// <summary>
        /// The mineral sprite.
        /// </summary>
        public int ScreenHeight { get { return (int)(mineral.Height * mineralSizeRatio); } }

        public float LayerDepth
        {
            get { return layerDepth; }
            set
            {
                layerDepth = value;
                // This writes the depth onto the shared Mineral object as well, so it affects
                // other users of that mineral.
                mineral.LayerDepth = value;
                mineralName.LayerDepth = value;
                mineralCount.LayerDepth = value;
                mineralTotalValue.LayerDepth = value;
                mineralSprite.LayerDepth = value;
            }
        }

        public Vector2 Position
        {
            get { return position; }
            set
            {
                position = value;

                // Shift the text and icon towards the right of the item's box
                // so that there is a border of whitespace placed around the
                // sprite. This is just cosmetic.
                mineralName.Position = position + new Vector2(
                    mineralWidth + 3,
                    mineralHeight / 2 - mineralName.ScreenRect.Height / 2);
                // The columns sit at fixed offsets: the count 130 pixels after the name, and the
                // total 60 pixels after the count.
                mineralCount.Position = mineralName.Position
                    + new Vector2(130, 0);
                mineralTotalValue.Position = mineralCount.Position
                    + new Vector2(60, 0);

                mineralSprite.Position = value;
            }
        }
        #endregion

        #region Update Methods

        /// <summary>
        /// No implementation.
        /// </summary>
        public void Update(GameTime gameTime) { }
        #endregion

        #region Draw Methods

        public void Draw(SpriteBatch batch)
        {
            mineralSprite.Draw(batch);
            mineralName.Draw(batch);
            mineralCount.Draw(batch);
            mineralTotalValue.Draw(batch);

            // The name is drawn a second time, after the other text.
            mineralName.Draw(batch);
        }

        #endregion

        private int mineralHeight { get { return (int)(mineral.Height * mineralSizeRatio); } }
        private int mineralWidth { get { return (int)(mineral.Width * mineralSizeRatio); } }

        #region Private Helpers

        /// <summary>
        /// Does basic initialization for an item's contents.
        /// </summary>
        /// <param name="font">The font used to initialize the contents.</param>
        /// <param name="text">The initial text.</param>
        private StaticText prepareText(SpriteFont font, string text)
        {
            StaticText contents = new StaticText(font);
            contents.Text = text;
            return contents;
        }

        #endregion

    }
}
