/*
 * Sells ship repairs from a three-item menu of full, half and quarter repair, each shown with its
 * price. Prices come from the base GetPurchaseCost, using the ship's max health and remaining
 * health, scaled by 9 times the ship's repair multiplier. Accept buys the selected amount,
 * rebuilds the prices, plays a sound and closes the screen, and Cancel only closes it.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords.Screens {
    class RepairScreen : ConsumablesScreen {
        public RepairScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, SpriteFont titleFont, SpriteFont bodyFont)
            : base(content, inputLibrary, soundManager, titleFont, bodyFont, "Garage", content.Load<Texture2D>("Icons/Repair Symbol")) {
            this.bodyFont = bodyFont;
        }

        /// <summary>
        /// Prices are recomputed on every opening, so they follow health and money changes made
        /// elsewhere.
        /// </summary>
        public override void TransitionIn() {
            setupMenu();
            base.TransitionIn();
        }

        public override void Update(GameTime gameTime) {
            base.Update(gameTime);
            // No input is read while the screen is moving in or out.
            if (IsTransitioning) { return; }

            if (inputLibrary.CheckForCommandPressed(InputCommands.Cancel)) {
                TransitionOut();
            }

            if (inputLibrary.CheckForCommandPressed(InputCommands.Accept)) {
                purchaseRepairs();
            }
        }

        /// <summary>
        /// Money falls by the whole cost, and a cost of 0 leaves health unchanged. The "Repair"
        /// sound plays only when some amount was purchased, otherwise "Error" plays, and the screen
        /// closes in both cases.
        /// </summary>
        private void purchaseRepairs() {
            int cost = getRepairCost(PercentSelected());
            int amountPurchased = CalculatePurchasedAmount(cost, repairMultiplier());

            // The extra point makes sure a paid repair reaches the last percent step that is
            // available; nothing is given for free.
            DrillshipInfo.ChangeHealth(cost > 0 ? amountPurchased + 1 : 0); // Add 1 to ensure that we enter the final percent that's accessible.
            DrillshipInfo.ChangeMoney(cost * -1);
            setupMenu();
            if (amountPurchased != 0) {
                soundManager.PlaySound("Repair");
            }
            else {
                soundManager.PlaySound("Error");
            }
            TransitionOut();
        }

        /// <summary>
        /// Items are built in the order full, half, quarter, at fractions 1, 0.5 and 0.25 of a
        /// repair.
        /// </summary>
        private void setupMenu() {
            TextMenuItem[] menuItems = new TextMenuItem[3];
            // Cost to repair Full
            string itemCost = UIHelper.FormatInt(getRepairCost(1f));
            menuItems[0] = new TextMenuItem("Full Repair ($" + itemCost + ")", bodyFont);
            // Cost To repair Half            
            itemCost = UIHelper.FormatInt(getRepairCost(.5f));
            menuItems[1] = new TextMenuItem("Half Repair ($" + itemCost + ")", bodyFont);
            // Cost To repair Quarter            
            itemCost = UIHelper.FormatInt(getRepairCost(.25f));
            menuItems[2] = new TextMenuItem("Quarter Repair ($" + itemCost + ")", bodyFont);
            
            InitializeMenu(menuItems);
        }

        private int getRepairCost(float percentRepair) {
            return GetPurchaseCost(percentRepair, repairMultiplier(), DrillshipInfo.MaxHealth, DrillshipInfo.PercentHealthRemaining);
        }

        /// <summary>
        /// For example, a ship repair multiplier of 1.5 gives 9 × 1.5 = 13.5.
        /// </summary>
        private float repairMultiplier() {
            return BASE_MULTIPLIER * DrillshipInfo.RepairPurchaseMultiplier;
        }

        private const float BASE_MULTIPLIER = 9f;
        private readonly SpriteFont bodyFont;
    }
}
