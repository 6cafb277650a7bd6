/*
 * Sells drillship part upgrades through a four-item purchase menu, a table of the parts fitted
 * now, and an UpgradeDetails panel describing the next upgrade for the highlighted item. Each
 * frame the details follow the menu highlight. Accept buys that upgrade if one exists and the
 * drillship's money covers its cost, and the current-parts table is refreshed after every attempt.
 * TransitionIn refreshes both the table and the details from DrillshipInfo before the base
 * transition starts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Sound;
using GameUtilities.Input;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.ScreenTransitions;
using TunnelLordsData.DrillshipUpgrades;
using GameUtilities;

namespace TunnelLords.Screens
{
    internal class UpgradeScreen : InGameMajorScreen, IMoveTransition
    {
        private readonly Menu1DColumn purchaseMenu;

        /// <summary>
        /// Four rows, one per part: column 0 (label) and column 3 (unit) are fixed here, and
        /// updateCurrentTable fills column 1 with the part name and column 2 with its stat.
        /// </summary>
        private readonly StringTable currentInfoTable;

        private readonly StaticText currentInfoHeader;

        private readonly UpgradeDetails upgradeDetails;

        private readonly HorizontalRule horizontalRule;

        public UpgradeScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
            SpriteFont titleFont, SpriteFont bodyFont) :
            base(content, inputLibrary, soundManager, titleFont, bodyFont, "Epsilon Factory")
        {
            upgradeDetails = new UpgradeDetails(content, bodyFont);
            var subtitleFont = content.Load<SpriteFont>(@"Fonts/SubTitle");
            currentInfoHeader = new StaticText(subtitleFont);
            currentInfoHeader.Text = @"Current Equipment";
            currentInfoHeader.Color = Color.Cyan;

            currentInfoTable = new StringTable(4);
            currentInfoTable.DataFont = bodyFont;
            currentInfoTable.AddData(0, 0, "Hull");
            currentInfoTable.AddData(0, 3, "Hull Points");
            currentInfoTable.AddData(1, 0, "Fuel Tank");
            currentInfoTable.AddData(1, 3, "Liters");
            currentInfoTable.AddData(2, 0, "Cargo Hold");
            currentInfoTable.AddData(2, 3, "Items");
            currentInfoTable.AddData(3, 0, "Radiator");
            currentInfoTable.AddData(3, 3, "Cooling Rate");
            currentInfoTable.CalcCellDimensions();

            purchaseMenu = new Menu1DColumn(content, inputLibrary, soundManager);
            purchaseMenu.SetSelectSound(null);
            purchaseMenu.SetCancelSound(null);
            // Each item's text doubles as the command that handlePurchaseRequest and
            // UpgradeDetails.Update compare against.
            purchaseMenu.Add(new TextMenuItem(upgradeDetails.UpgradeHull, subtitleFont));
            purchaseMenu.Add(new TextMenuItem(upgradeDetails.UpgradeFuel, subtitleFont));
            purchaseMenu.Add(new TextMenuItem(upgradeDetails.UpgradeCargo, subtitleFont));
            purchaseMenu.Add(new TextMenuItem(upgradeDetails.UpgradeRadiator, subtitleFont));

            horizontalRule = new HorizontalRule(content);
            horizontalRule.Width = ScreenWidth - 25;
        }

        public override Vector2 Position
        {
            set
            {
                base.Position = value;
                // These fields are assigned in the constructor body after the base constructor
                // runs, so the null check skips layout if the setter runs earlier; checking
                // purchaseMenu covers all five, since all are assigned together.
                if (purchaseMenu != null)
                {
                    // The order matters: the table sits under the header, the rule 15 pixels under
                    // the menu, and the details 15 pixels under the rule, each placed from the
                    // previous item's rectangle.
                    purchaseMenu.Position = value + new Vector2(30, 80);
                    currentInfoHeader.Position = value + new Vector2(400, 80);
                    currentInfoTable.Position = new Vector2(currentInfoHeader.Position.X, currentInfoHeader.ScreenRect.Bottom);

                    horizontalRule.Position = new Vector2(value.X + 15, purchaseMenu.ScreenRectangle.Bottom + 15);
                    upgradeDetails.Position = new Vector2(value.X + 15, horizontalRule.ScreenRectangle.Bottom + 15);
                }
            }
        }

        public override float LayerDepth
        {
            set
            {
                base.LayerDepth = value;
                currentInfoHeader.LayerDepth = value;
                currentInfoTable.LayerDepth = value;
                purchaseMenu.LayerDepth = value;
                upgradeDetails.LayerDepth = value;
                horizontalRule.LayerDepth = value;
            }
        }

        public override void TransitionIn()
        {
            // Both are filled before base.TransitionIn runs, so they reflect the drillship as it
            // is when the screen opens.
            updateCurrentTable();
            upgradeDetails.Initialize(DrillshipInfo);
            base.TransitionIn();
        }

        public override void Update(GameTime gameTime)
        {
            // Runs before input handling every frame, so the details match the highlighted item
            // when Accept is handled. After a purchase, the details are recomputed from the
            // drillship's part names on the next frame.
            handleUpgradeMenu();

            if (inputLibrary.CheckForCommandPressed(InputCommands.Cancel))
            {
                TransitionOut();
            }
            else if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                handlePurchaseRequest();
            }

            // Menu navigation is frozen while the screen is transitioning.
            if (!IsTransitioning)
            {
                purchaseMenu.Update(gameTime);
                purchaseMenu.UpdateInput();
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
            currentInfoHeader.Draw(batch);
            currentInfoTable.Draw(batch);
            purchaseMenu.Draw(batch);
            upgradeDetails.Draw(batch);
            horizontalRule.Draw(batch);
        }

        /// <summary>
        /// The current-parts table is refreshed even when the purchase fails.
        /// </summary>
        private void handlePurchaseRequest()
        {
            var textMenuItem = purchaseMenu.GetHighlightedItem as TextMenuItem;
            if (textMenuItem.MenuCommand== upgradeDetails.UpgradeHull)
            {
                upgradeHull();
            } 
            else if (textMenuItem.MenuCommand == upgradeDetails.UpgradeFuel) 
            {
                UpgradeFuelTank();
            }
            else if (textMenuItem.MenuCommand == upgradeDetails.UpgradeCargo) 
            {
                upgradeCargoHold();
            }
            else if (textMenuItem.MenuCommand == upgradeDetails.UpgradeRadiator) 
            {
                upgradeRadiator();
            }

            updateCurrentTable();
        }

        /// <summary>
        /// Buys only when a next hull exists and the money is at least its cost; with 1000 money
        /// and a cost of 1200, "Error" plays and nothing changes. Money is deducted before the new
        /// hull is fitted, and the other three part methods follow the same pattern.
        /// </summary>
        private void upgradeHull()
        {
            var newHullData = upgradeDetails.GetNextHullData();
            if (newHullData != null && DrillshipInfo.Money >= newHullData.Cost)
            {
                completePurchase(newHullData.Cost);
                DrillshipInfo.ChangeHull(newHullData);
            }
            else
            {
                soundManager.PlaySound("Error");
            }
        }

        private void UpgradeFuelTank()
        {
            var newFuelData = upgradeDetails.GetNextFuelData();

            if (newFuelData != null && DrillshipInfo.Money >= newFuelData.Cost)
            {
                completePurchase(newFuelData.Cost);
                DrillshipInfo.ChangeFuelTank(newFuelData);
            }
            else
            {
                soundManager.PlaySound("Error");
            }
        }

        private void upgradeCargoHold()
        {
            var newCargoHoldData = upgradeDetails.GetNextCargoHoldData();
            if (newCargoHoldData != null && DrillshipInfo.Money >= newCargoHoldData.Cost)
            {
                completePurchase(newCargoHoldData.Cost);
                DrillshipInfo.ChangeCargoHold(newCargoHoldData);
            }
            else
            {
                soundManager.PlaySound("Error");
            }
        }

        private void upgradeRadiator()
        {
            var newRradiatorData = upgradeDetails.GetNextRadiatorData();
            if (newRradiatorData != null && DrillshipInfo.Money >= newRradiatorData.Cost)
            {
                completePurchase(newRradiatorData.Cost);
                DrillshipInfo.ChangeRadiator(newRradiatorData);
            }
            else
            {
                soundManager.PlaySound("Error");
            }
        }

        /// <summary>
        /// Plays the purchase sound and subtracts the cost from the drillship's money; callers
        /// check affordability before calling.
        /// </summary>
        private void completePurchase(int cost)
        {
            soundManager.PlaySound("PurchaseUpgrade");
            DrillshipInfo.ChangeMoney(cost * -1);
        }

        private void handleUpgradeMenu()
        {
            // Every item added in the constructor is a TextMenuItem, so the cast yields one
            // whenever an item is highlighted.
            var textMenuItem = purchaseMenu.GetHighlightedItem as TextMenuItem;
            upgradeDetails.Update(textMenuItem.MenuCommand);
        }

        /// <summary>
        /// Overwrites columns 1 and 2 in cyan and recomputes the cell sizes, since new part names
        /// can change column widths. The cooling rate is formatted as a float; the other stats are
        /// formatted as integers.
        /// </summary>
        private void updateCurrentTable()
        {
            var selectedColor = Color.Cyan;
            currentInfoTable.AddData(0, 1, DrillshipInfo.HullName, selectedColor);
            currentInfoTable.AddData(0, 2, UIHelper.FormatInt(DrillshipInfo.MaxHealth), selectedColor);

            currentInfoTable.AddData(1, 1, DrillshipInfo.FuelTankName, selectedColor);
            currentInfoTable.AddData(1, 2, UIHelper.FormatInt(DrillshipInfo.MaxFuel), selectedColor);

            currentInfoTable.AddData(2, 1, DrillshipInfo.CargoHoldName, selectedColor);
            currentInfoTable.AddData(2, 2, UIHelper.FormatInt(DrillshipInfo.MaxCargoAmount), selectedColor);

            currentInfoTable.AddData(3, 1, DrillshipInfo.RadiatorName, selectedColor);
            currentInfoTable.AddData(3, 2, UIHelper.FormatFloat(DrillshipInfo.CoolingMultiplier), selectedColor);

            currentInfoTable.CalcCellDimensions();
        }

    }
}
