/*
 * Owns the in-game overlay screens and keeps at most one of them active. InitializeScreens must
 * run first: it builds every screen, forces each hidden and sets its position. Later calls feed
 * the screens data, TransitionIn picks the screen for an InGameScreenState, and Update drives it
 * until it hides, when the controller drops it and IsHidden becomes true. The demo screen can also
 * raise GotoPurchaseScreen for the caller to act on.
 */
using GameUtilities;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.XnaStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using TunnelLords.Drillship;
using TunnelLords.Screens;
using TunnelLordsData;

namespace TunnelLords
{
    class ScreenController
    {
        private InventoryScreen inventoryScreen;
        private UpgradeScreen upgradeScreen;
        private SellScreen sellScreen;
        private FuelScreen fuelScreen;
        private RepairScreen repairScreen;
        private BulletinScreen bulletinScreen;
        private TaskScreen taskScreen;
        private SaveScreen saveScreen;
        private DemoScreen demoScreen;
        /// <summary>
        /// Null whenever no screen is showing; IsHidden reports exactly that.
        /// </summary>
        private Screen activeScreen;
        private PersistenceSource persistenceSource;

        public bool IsHidden { get { return activeScreen == null; } }
        /// <summary>
        /// Set when the demo screen's guide option is chosen on a platform with the guide; nothing
        /// here clears it.
        /// </summary>
        public bool GotoPurchaseScreen { get; set; }
        private bool isGuideAvailable;

        public void InitializeScreens(
            ContentManager content,
            InputLibrary inputLibrary,
            SoundManager soundManager,
            SpriteFont titleFont,
            SpriteFont bodyFont,
            DrillshipStateInfo drillshipState,
            Dictionary<string, Mineral> mineralDic,
            PersistenceSource persistenceSource,
            BuildPlatform buildPlatform,
            string itchUrl,
            string gameWindowsWorkingDirectory)
        {
            // Read once here; updateDemoScreen relies on this stored value.
            isGuideAvailable = buildPlatform.Xbox360GuideAvailable();
            this.persistenceSource = persistenceSource;
            // pixelScale goes only to the bulletin, task and demo screens, while layer depth 0 is
            // given to every screen.
            var pixelScale = 3f;
            var layerDepth = 0f;

            bulletinScreen = new BulletinScreen(content, inputLibrary, soundManager, titleFont, bodyFont, pixelScale);
            bulletinScreen.LayerDepth = layerDepth;
            // Each screen starts hidden so nothing shows until TransitionIn chooses one.
            hideScreen(bulletinScreen);

            taskScreen = new TaskScreen(content, inputLibrary, soundManager, titleFont, bodyFont, pixelScale);
            taskScreen.LayerDepth = layerDepth;
            hideScreen(taskScreen);

            inventoryScreen = new InventoryScreen(content, inputLibrary, soundManager, titleFont, bodyFont, mineralDic);
            setInGameMajorScreen(layerDepth, inventoryScreen, drillshipState);

            fuelScreen = new FuelScreen(content, inputLibrary, soundManager, titleFont, bodyFont);
            setInGameMajorScreen(layerDepth, fuelScreen, drillshipState);

            repairScreen = new RepairScreen(content, inputLibrary, soundManager, titleFont, bodyFont);
            setInGameMajorScreen(layerDepth, repairScreen, drillshipState);

            upgradeScreen = new UpgradeScreen(content, inputLibrary, soundManager, titleFont, bodyFont);
            setInGameMajorScreen(layerDepth, upgradeScreen, drillshipState);

            sellScreen = new SellScreen(content, inputLibrary, soundManager, titleFont, bodyFont, mineralDic);
            setInGameMajorScreen(layerDepth, sellScreen, drillshipState);

            saveScreen = new SaveScreen(content, inputLibrary, soundManager, persistenceSource, titleFont, bodyFont, gameWindowsWorkingDirectory);
            saveScreen.LayerDepth = layerDepth;
            // The save screen is hidden directly rather than through setInGameMajorScreen.
            saveScreen.ForceHidden();

            demoScreen = new DemoScreen(content, inputLibrary, soundManager, titleFont, bodyFont, pixelScale, buildPlatform, itchUrl);
            setInGameMajorScreen(layerDepth, demoScreen, drillshipState);

            // Positions are set after all screens exist, since each one's rectangle is needed to
            // centre it.
            setPositions();
        }
        
        /// <summary>
        /// Only these six screens are updated; the bulletin, save and demo screens take no
        /// drillship state.
        /// </summary>
        public void SetDrillshipStateInfo(DrillshipStateInfo drillshipInfo)
        {
            upgradeScreen.ChangeDrillship(drillshipInfo);
            fuelScreen.ChangeDrillship(drillshipInfo);
            repairScreen.ChangeDrillship(drillshipInfo);
            inventoryScreen.ChangeDrillship(drillshipInfo);
            taskScreen.ChangeDrillship(drillshipInfo);
            sellScreen.ChangeDrillship(drillshipInfo);
        }

        /// <summary>
        /// Each screen gets the X that UIHelper.CenterObject returns for its rectangle within the
        /// full design screen and a fixed Y of 89 design pixels, then resets its active position
        /// from that.
        /// </summary>
        private void setPositions()
        {
            setScreenWithMineralMenuPosition(inventoryScreen);
            setScreenWithMineralMenuPosition(sellScreen);
            setScreenWithParagraphPosition(taskScreen);
            setScreenWithParagraphPosition(bulletinScreen);
            setInGameMajorScreenPosition(fuelScreen);
            setInGameMajorScreenPosition(repairScreen);
            setInGameMajorScreenPosition(upgradeScreen);
            setInGameMajorScreenPosition(demoScreen);
            saveScreen.Position = new Vector2(
                UIHelper.CenterObject(new Rectangle(0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight), saveScreen.ScreenRect).X,
                89f);
            saveScreen.ResetActiveScreenPosition();
        }

        private void setInGameMajorScreenPosition(InGameMajorScreen screen)
        {
            screen.Position = new Vector2(
                UIHelper.CenterObject(new Rectangle(0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight), screen.ScreenRect).X,
                89f);
            screen.ResetActiveScreenPosition();
        }

        private void setScreenWithParagraphPosition(ScreenWithParagraph screen)
        {
            screen.Position = new Vector2(
                UIHelper.CenterObject(new Rectangle(0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight), screen.ScreenRect).X,
                89f);
            screen.ResetActiveScreenPosition();
        }

        private void setScreenWithMineralMenuPosition(ScreenWithMineralMenu screen)
        {
            screen.Position = new Vector2(
                UIHelper.CenterObject(new Rectangle(0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight), screen.ScreenRect).X,
                89f);
            screen.ResetActiveScreenPosition();
        }

        /// <summary>
        /// Discounts go only to the fuel and repair screens.
        /// </summary>
        public void SetDiscounts(float fuelDiscount, float repairDiscount)
        {
            fuelScreen.SetDiscountAmount(fuelDiscount);
            repairScreen.SetDiscountAmount(repairDiscount);
        }

        /// <summary>
        /// Only the title and text of the bulletin data are shown.
        /// </summary>
        public void SetBulletinData(BulletinData data)
        {
            bulletinScreen.ChangeText(data.Title, data.Text);
        }

        public void SetTaskData(TaskData taskData)
        {
            taskScreen.SetTaskData(taskData);
        }

        /// <summary>
        /// Key of the task currently loaded into the task screen.
        /// </summary>
        public string TaskKey { get { return taskScreen.TaskKey; }  }

        public void SetSaveData(DrillshipGameSaveData saveData)
        {
            saveScreen.SetSaveData(saveData);
        }

        /// <summary>
        /// An unlisted state leaves the previous screen active; if none was active, calling
        /// TransitionIn on null throws.
        /// </summary>
        public void TransitionIn(InGameScreenState screenState)
        {
            switch (screenState)
            {
                case InGameScreenState.InventoryScreen:
                    activeScreen = inventoryScreen;
                    break;
                case InGameScreenState.UpgradeScreen:
                    activeScreen = upgradeScreen;
                    break;
                case InGameScreenState.SellScreen:
                    activeScreen = sellScreen;
                    break;
                case InGameScreenState.BulletinScreen:
                    activeScreen = bulletinScreen;
                    break;
                case InGameScreenState.TaskScreen:
                    activeScreen = taskScreen;
                    break;
                case InGameScreenState.FuelFarmScreen:
                    activeScreen = fuelScreen;
                    break;
                case InGameScreenState.RepairScreen:
                    activeScreen = repairScreen;
                    break;
                case InGameScreenState.SaveScreen:
                    activeScreen = saveScreen;
                    break;
                case InGameScreenState.DemoScreen:
                    activeScreen = demoScreen;
                    break;
            }
            activeScreen.TransitionIn();
        }

        public void Update(GameTime gameTime)
        {
            if (activeScreen == null)
                return;
            // The screen is updated before the hidden check, so it gets its final update in the
            // frame it hides; the controller then drops it and IsHidden turns true.
            activeScreen.Update(gameTime);
            // Checked by type because only the demo screen can request the purchase screen.
            if (activeScreen is DemoScreen)
                updateDemoScreen();
            if (activeScreen.IsHidden)
                activeScreen = null;
        }

        private void updateDemoScreen()
        {
            // Both conditions are needed: choosing the guide does nothing where it is unavailable,
            // and otherwise the demo screen is hidden at once and the flag raised.
            if (demoScreen.IsGuideSelected && isGuideAvailable)
            {
                ((Screen)demoScreen).ForceHidden();
                GotoPurchaseScreen = true;
            }
        }

        /// <summary>
        /// Needs an active screen; RenderManager calls this only in the in-game screen state.
        /// </summary>
        public void Draw(SpriteBatch batch)
        {
            activeScreen.Draw(batch);
        }

        /// <summary>
        /// Gives a major screen its layer depth and starts it hidden.
        /// </summary>
        private void setInGameMajorScreen(
            float layerDepth,
            InGameMajorScreen screen,
            DrillshipStateInfo drillshipInfo )
        {
            screen.LayerDepth = layerDepth;
            hideScreen(screen);
        }

        private void hideScreen(Screen screen)
        {
            screen.ForceHidden();
        }
    }
}
