/*
 * Shows one save slot as a transparent box holding four lines of text: the miner name, the maximum
 * depth, the cash and the date. Initialize fills in the text and remembers the file name, which
 * SaveGameMenu reads back through FileName. Setting Position stacks the lines inside the box.
 * Setting LayerDepth gives the same depth to every text and puts the box at a separate depth.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;

namespace TunnelLords.Menus
{
    /// <summary>
    /// Displays the information for a SaveGameItem inside a box.
    /// </summary>
    internal class SaveGameMenuItem : IMenuItem
    {
        #region Field Region

        private readonly ScreenBox box;
        private readonly StaticText saveName;
        private readonly LabelAndValue maxDepth = new LabelAndValue();
        private readonly LabelAndValue money = new LabelAndValue();
        private readonly StaticText date;
        private string fileName;

        #endregion

        #region Initialization Methods

        public SaveGameMenuItem(ContentManager content, SpriteFont font)
        {
            saveName = new StaticText(font);

            maxDepth.SetBothFonts(font);
            maxDepth.Label = "Max Depth: ";

            money.SetBothFonts(font);
            money.Label = "Cash: ";

            box = new ScreenBox(content);
            box.LayerDepth = 0.9f;
            box.Position = Vector2.Zero;
            // The box is 320 wide, and its height is four font lines plus 23 pixels of padding,
            // which leaves room for all four stacked lines.
            box.Resize(320, (font.LineSpacing * 4) + 23, ResizeType.OuterSize);
            // The start and end colours both have zero alpha, so the gradient rebuilt from them
            // draws no visible background.
            box.BackgroundStartColor = new Color(0, 0, 0, 0);
            box.BackgroundEndColor = box.BackgroundStartColor;
            box.RebuildGradient();

            date = new StaticText(font);
        }

        /// <summary>
        /// Sets all the text to the specified values.
        /// </summary>
        public void Initialize(string fileName, string minerName,
            int maxDepth, int money, string dateTime)
        {
            this.fileName = fileName;

            saveName.Text = formatStringForFontCompatibility(
                saveName.Font, minerName);
            // The depth is formatted with the current culture and passed through
            // UIHelper.ReplaceNoBreakSpaces before display. The miner name and date are instead
            // stripped of characters that the font lacks.
            this.maxDepth.ValueString = UIHelper.ReplaceNoBreakSpaces(
                maxDepth.ToString(System.Globalization.CultureInfo.CurrentCulture));
            this.money.ValueString = "$" + UIHelper.FormatInt(money);
            date.Text = formatStringForFontCompatibility(date.Font, dateTime);
        }
        #endregion

        #region Interface Implementations

        public Vector2 Position
        {
            get { return box.Position; }
            set
            {
                // The text is inset 15 pixels right and 10 pixels down from the box corner. Each
                // following line starts 3 pixels less than the previous line's height below it.
                // For example, if the box is at (0,0) and the name is 20 pixels tall, the name is
                // placed at (15,10) and the depth line at (15,27).
                box.Position = value;
                value.X += 15;
                value.Y += 10;

                saveName.Position = value;
                value.Y += saveName.ScreenRect.Height - 3;

                maxDepth.Position = value;
                value.Y += maxDepth.ScreenRect.Height - 3;

                money.Position = value;
                value.Y += money.ScreenRect.Height - 3;

                date.Position = value;
            }
        }

        public int ScreenWidth { get { return box.ScreenRectangle.Width; } }
        public int ScreenHeight { get { return box.ScreenRectangle.Height; } }
        public bool IsActive { get; set; }

        public float LayerDepth
        {
            get { return saveName.LayerDepth; }
            set
            {
                // Set the box layer depth after the rest because we don't want
                // it between the other layerdepth values.
                money.LayerDepth = value;
                date.LayerDepth = value;
                maxDepth.LayerDepth = value;
                saveName.LayerDepth = value;
                // If the value is 0, the box stays at 0. Any other value puts the box 0.1 above
                // it, so a value of 0.5 puts the box at 0.6.
                box.LayerDepth = 0.0f;

                if (value != default(float))
                    box.LayerDepth = value + 0.1f;
            }
        }

        public string FileName { get { return fileName; } }

        public void Update(GameTime gameTime) {}

        public void Draw(SpriteBatch batch)
        {
            // The box is drawn first so that the text lines are drawn after it.
            box.Draw(batch);
            saveName.Draw(batch);
            maxDepth.Draw(batch);
            money.Draw(batch);
            date.Draw(batch);
        }

        #endregion

        /// <summary>
        /// A user provided miner name or a file date can have characters that are
        /// not supported in this font. This method removes such characters.
        /// </summary>
        /// <param name="font">The font that should be used to display text.</param>
        /// <param name="text">The content to display.</param>
        /// <returns>The modified text.</returns>
        private string formatStringForFontCompatibility(SpriteFont font, string text)
        {
            // The loop walks backwards so that removing a character never shifts an index that is
            // still to be checked. For example, if the font has no 'é', "Zoé" becomes "Zo".
            for (int i = text.Length - 1; i >= 0; i--)
            {
                if (!date.Font.Characters.Contains(text[i]))
                {
                    text = text.Remove(i, 1);
                }
            }

            return text;
        }
    }
}
