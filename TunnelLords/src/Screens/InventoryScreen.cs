/*
 * Inventory panel built on the mineral menu screen that lets the player dump the highlighted
 * mineral from the drillship's hold. Each Update handles at most one command, checked in the order
 * Cancel, Accept, SellOne, before the base menu update runs. After any dump the menu is rebuilt at
 * the same highlighted point and the cancel sound plays.
 */
using System.Collections.Generic;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface.ScreenTransitions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Menus;

namespace TunnelLords.Screens
{
    class InventoryScreen : ScreenWithMineralMenu, IMoveTransition
    {
        public InventoryScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
            SpriteFont titleFont, SpriteFont bodyFont, Dictionary<string, Mineral> mineralDic) 
            : base (content, inputLibrary, soundManager, titleFont, bodyFont, "Inventory", mineralDic,
            " Dump all of mineral type", " Dump one unit of mineral type")
        {
        }

        /// <summary>
        /// Both overrides only pass through to the base screen.
        /// </summary>
        public override float LayerDepth
        {
            set { base.LayerDepth = value; }
        }

        public override Vector2 Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                base.Position = value;
            }
        }

        /// <summary>
        /// Accept dumps the whole stack and SellOne a single unit; the first command that matches
        /// wins for the frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (inputLibrary.CheckForCommandPressed(InputCommands.Cancel))
                TransitionOut();
            else if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
                RemoveAllOfMineral();
            else if (inputLibrary.CheckForCommandPressed(InputCommands.SellOne))
                RemoveOneOfMineral();

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
        }

        /// <summary>
        /// Does nothing when no item is highlighted, as in an empty hold.
        /// </summary>
        private void RemoveOneOfMineral()
        {
            InventoryItem minInfo = (InventoryItem)MineralMenu.GetHighlightedItem;
            if (minInfo != null)
            {
                DrillshipInfo.RemoveOneOfMineral(minInfo.MineralName);
                PrepareMenuAfterEjection();
            }
        }

        private void RemoveAllOfMineral()
        {
            InventoryItem minInfo = (InventoryItem)MineralMenu.GetHighlightedItem;
            if (minInfo != null)
            {
                DrillshipInfo.RemoveMineral(minInfo.MineralName);
                PrepareMenuAfterEjection();
            }
        }

        /// <summary>
        /// Rebuilds from the drillship's changed contents while keeping the cursor on the same menu
        /// point.
        /// </summary>
        private void PrepareMenuAfterEjection()
        {
            PrepareMenu(MineralMenu.CurrentHighlightedPoint);
            soundManager.PlaySound("MenuCancel");
        }
    }
}
