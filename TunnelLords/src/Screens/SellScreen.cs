/*
 * A shop screen over the mineral menu where the highlighted mineral can be sold, either one unit
 * or the whole stack. Update handles Cancel first, then Accept for selling everything and SellOne
 * for a single unit, and acts on at most one of them per frame. Each sale credits the drillship
 * through DrillshipInfo, then rebuilds the menu at the same highlighted point.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using TunnelLords.Menus;

namespace TunnelLords.Screens
{
    class SellScreen : ScreenWithMineralMenu
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SellScreen"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="inputLibrary"></param>
        /// <param name="soundManager">The sound manager.</param>
        /// <param name="titleFont">The title font.</param>
        /// <param name="bodyFont">The body font.</param>
        /// <param name="mineralDic">The mineral dic.</param>
        public SellScreen(ContentManager content,
            InputLibrary inputLibrary, SoundManager soundManager,
            SpriteFont titleFont, SpriteFont bodyFont,
            Dictionary<string, Mineral> mineralDic)
            : base(content, inputLibrary,
                soundManager, titleFont, bodyFont, "Eridani Smelting Incorporated",
                mineralDic, " Sell all of mineral type",
                " Sell one unit of mineral type")
        {




        }
        #endregion

        #region Public Methods
        #region Update and Draw
        /// <summary>
        /// Updates the specified game time.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        public override void Update(GameTime gameTime)
        {
            // Cancel works even when the screen is inactive; the two sale commands are also gated
            // on IsActive.
            if (this.inputLibrary.CheckForCommandPressed(InputCommands.Cancel))
            {
                this.TransitionOut();
            }
            else if (this.inputLibrary.CheckForCommandPressed(InputCommands.Accept) && IsActive)
            {
                this.sellAll();
            }
            else if (this.inputLibrary.CheckForCommandPressed(InputCommands.SellOne) && IsActive)
            {
                this.sellOne();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the specified batch.
        /// </summary>
        /// <param name="batch">The batch.</param>
        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);

        }
        #endregion

        #endregion
        #region Minerals

        #region SellMineral

        private void sellAll()
        {
            // A null highlighted item plays no sound and sells nothing, but the menu is still
            // rebuilt.
            InventoryItem item = (InventoryItem)this.MineralMenu.GetHighlightedItem;
            if (item != null)
            {
                // The total price is the unit value times the quantity; for example, 4 units worth
                // 30 each are sold for 120.
                this.DrillshipInfo.SellMineral(item.MineralName,
                    (this.MineralDic[item.MineralName].Value * item.Quantity));
                this.soundManager.PlaySound("Sell");
            }

            // Rebuilding at the current highlighted point keeps the cursor in place after the
            // quantities change.
            this.PrepareMenu(this.MineralMenu.CurrentHighlightedPoint);
        }

        private void sellOne()
        {
            InventoryItem item = (InventoryItem)this.MineralMenu.GetHighlightedItem;
            if (item != null)
            {
                // Passes the value of a single unit, taken from the mineral dictionary by name.
                this.DrillshipInfo.SellOneMineral(item.MineralName, this.MineralDic[item.MineralName].Value);

                this.soundManager.PlaySound("Sell");

            }

            this.PrepareMenu(this.MineralMenu.CurrentHighlightedPoint);
        }
        #endregion
        #endregion

    }
}
