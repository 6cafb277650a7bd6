/*
 * Runs the front-end menus, holding one screen at a time in activeScreen. Update drives that
 * screen, and when it reports hidden, HandleMainMenuTransitionOutComplete picks the next screen
 * from the one that just closed and, for the main menu, from its selection. A null activeScreen
 * means the menus are finished, and the caller then reads MainMenuSelection or LoadedGame. A
 * controller-disconnect warning sits above this flow, and while it is up only the warning updates.
 * Demo mode comes from the build platform or the Guide trial flag and is pushed into the main menu
 * whenever it changes.
 */
using GameUtilities;
using GameUtilities.Input;
using GameUtilities.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.UserInterface;
using GameUtilities.XnaStorage;
using TunnelLords.Screens;
using TunnelLords.Settings;
using TunnelLordsData;

namespace TunnelLords
{
    class MainMenuController
    {
        #region Fields (13) 

        readonly GameUtilities.Input.InputLibrary inputLibrary;
        readonly PurchaseManager purchaseManager;
        readonly LoadScreen loadScreen;
        readonly OptionsScreen optionsScreen;
        readonly CreditsScreen creditsScreen;
        readonly MainMenuScreen mainMenuScreen;
        readonly TitleDemoScreen titleDemoScreen;
        readonly bool alwaysDemoMode;
        readonly bool isGuideAvailable;
        WarningScreen controllerDisconnectScreen;
        ControllerSelectScreen controllerSelectScreen;
        Screen activeScreen;
        /// <summary>
        /// Element 0 is rewritten every frame with the active player's index; the other lines stay
        /// fixed.
        /// </summary>
        readonly string[] pcControllerDisconnectText = new string[] { "", "OR Press CONTROL or ENTER to switch to keyboard.", "", "Game is paused until controller reconnected." };

        #endregion Fields 

        #region Constructors (1) 

        public MainMenuController(ContentManager content, GameUtilities.Input.InputLibrary inputLibrary,
            SoundManager soundManager, MusicManager musicManager, SpriteFont titleFont, SpriteFont bodyFont,
            PersistenceSource persistenceSource, string versionString, BulletinManager bulletinManager, RenderManager renderManager,
            BuildPlatform buildPlatform, string itchUrl, string gameWindowsWorkingDirectory, SettingsManager settingsManager)
        {
            // These two flags are set first because CheckIfDemoMode, called below while building
            // the main menu, reads them.
            this.isGuideAvailable = buildPlatform.Xbox360GuideAvailable();
            this.alwaysDemoMode = buildPlatform.AlwaysDemoMode();
            this.inputLibrary = inputLibrary;

            this.purchaseManager = new PurchaseManager(content, inputLibrary, soundManager, bodyFont);

            float screenLayerDepth = 0.2f;

            SpriteFont copyrightFont = content.Load<SpriteFont>("Fonts/SubTitle");
            Vector2 copyrightOffset = new Vector2(215, -75);

            // CheckIfDemoMode runs here while mainMenuScreen is still null, so it only computes
            // the flag and skips the rebuild.
            mainMenuScreen = new MainMenuScreen(content, inputLibrary, soundManager,
                copyrightFont, bodyFont, versionString, copyrightOffset, CheckIfDemoMode());
            mainMenuScreen.LayerDepth = screenLayerDepth;
            mainMenuScreen.ForceHidden();

            this.loadScreen = new LoadScreen(content, inputLibrary, soundManager, persistenceSource,
                titleFont, bodyFont, gameWindowsWorkingDirectory);
            this.loadScreen.LayerDepth = screenLayerDepth;
            this.loadScreen.ForceHidden();

            this.optionsScreen = new OptionsScreen(content, inputLibrary, soundManager, musicManager, bodyFont, bulletinManager, renderManager, buildPlatform, settingsManager);
            this.optionsScreen.LayerDepth = screenLayerDepth;
            this.optionsScreen.ForceHidden();

            this.creditsScreen = new CreditsScreen(content, inputLibrary, soundManager, bodyFont, versionString, copyrightOffset);
            this.creditsScreen.LayerDepth = screenLayerDepth;
            this.creditsScreen.ForceHidden();

            // Xbox 360 gets the Xbox controller-select screen; every other platform gets the PC
            // one.
            InitializeControllerSelectScreen(buildPlatform, soundManager, copyrightFont, bodyFont, content);

            // Design-resolution rectangle used to centre the title demo and disconnect screens.
            Rectangle GameScreenRectangle = new Rectangle(0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight);
            InitializeControllerDisconnectScreen(GameScreenRectangle, content, soundManager, copyrightFont, bodyFont);

            this.titleDemoScreen = new TitleDemoScreen(content, inputLibrary, soundManager, bodyFont, titleFont, buildPlatform, itchUrl);
            this.titleDemoScreen.Position = UIHelper.CenterObject(GameScreenRectangle, titleDemoScreen.ScreenRect);
            this.titleDemoScreen.LayerDepth = screenLayerDepth;

            // Needs controllerDisconnectScreen already built, since the setter hides it; the
            // controller starts out treated as connected.
            ActiveControllerConnected = true;
        }
        #endregion Constructors 

        #region Properties (4)

        public bool IsHidden
        {
            // True after a selection or load has ended the menu flow, and before any TransitionIn.
            get { return activeScreen == null; }
        }

        public MainMenuSelection MainMenuSelection
        {
            get { return mainMenuScreen.MainMenuSelection; }
        }

        public DrillshipGameSaveData LoadedGame
        {
            get { return loadScreen.LoadedGame; }
            set { loadScreen.LoadedGame = value; }
        }

        public bool ActiveControllerConnected
        {
            // The connection state is not stored separately; it is whether the warning screen is
            // hidden.
            get { return controllerDisconnectScreen.IsHidden; }
            set
            {
                if(value == true)
                {
                    controllerDisconnectScreen.ForceHidden();
                }
                else
                {
                    controllerDisconnectScreen.ForceActive();
                }
            }
        }

        #endregion Properties 

        #region Methods (14) 

        public bool CheckIfDemoMode()
        {
            // Because && short-circuits, Guide.IsTrialMode is only read when the platform has the
            // Guide.
            bool isDemoMode = alwaysDemoMode || (isGuideAvailable && Guide.IsTrialMode);

            if(mainMenuScreen != null)
            {
                // The menu is rebuilt only when the flag changes, keeping its current
                // game-in-progress state.
                if(mainMenuScreen.IsDemoMode != isDemoMode)
                {
                    bool isGameInProgress = mainMenuScreen.IsGameInProgress;
                    mainMenuScreen.RebuildMainMenu(isGameInProgress, isDemoMode);
                }
            }

            return isDemoMode;
        }

        public void TransitionInPurchaseManager(bool isGameInProgress, bool isDemoMode)
        {
            // Rebuilt first so the main menu shown after the purchase screen closes already
            // carries the given flags.
            mainMenuScreen.RebuildMainMenu(isGameInProgress, isDemoMode);

            this.activeScreen = this.purchaseManager;
            this.activeScreen.TransitionIn();
        }

        public void TransitionInControllerSelectScreen(bool isGameInProgress, bool isDemoMode)
        {
            mainMenuScreen.RebuildMainMenu(isGameInProgress, isDemoMode);
            this.activeScreen = this.controllerSelectScreen;
            this.activeScreen.TransitionIn();
        }

        public void TransitionIn(bool isResumeAvailable, bool isDemoMode)
        {
            mainMenuScreen.RebuildMainMenu(isResumeAvailable, isDemoMode);

            TransitionInMainMenu();
        }

        public void Update(GameTime gameTime)
        {
            // While the warning is up the active screen is frozen, and the rest of Update is
            // skipped.
            if (ActiveControllerConnected == false) {
                UpdateDisconnetScreen(gameTime);
                return;
            }

            if(activeScreen != null)
            {
                activeScreen.Update(gameTime);
                // Checked in the same frame as the update, so the next screen is chosen as soon as
                // the current one finishes hiding.
                if(activeScreen.IsHidden)
                {
                    HandleMainMenuTransitionOutComplete();
                }
            }
        }

        public void Draw(SpriteBatch batch)
        {
            if(activeScreen != null)
            {
                activeScreen.Draw(batch);
            }

            // The active screen still draws while frozen, with the warning drawn after it.
            if (ActiveControllerConnected == false) {
                controllerDisconnectScreen.Draw(batch);
            }
        }

        void UpdateDisconnetScreen(GameTime gameTime) {
            controllerDisconnectScreen.Update(gameTime);

            // Controller and keyboard are both checked; if both accept in one frame, the keyboard
            // check runs second and its device becomes primary.
            if (inputLibrary.CheckForCommandPressed(GameUtilities.Input.InputCommands.Accept, GameUtilities.Input.InputDevice.Controller)) {
                inputLibrary.PrimaryInputDevice = GameUtilities.Input.InputDevice.Controller;
                ActiveControllerConnected = true;
            }

            // CONTROL or ENTER on the keyboard makes the keyboard the primary device instead.
            if (inputLibrary.CheckForCommandPressed(GameUtilities.Input.InputCommands.Accept, GameUtilities.Input.InputDevice.Keyboard)) {
                inputLibrary.PrimaryInputDevice = GameUtilities.Input.InputDevice.Keyboard;
                ActiveControllerConnected = true;
            }

            // PlayerIndex.ToString gives the enum name, such as "One", shown upper-cased.
            pcControllerDisconnectText[0] = "Please reconnect controller number " + inputLibrary.ActivePlayer.ToString().ToUpper() + ".";
            controllerDisconnectScreen.ChangeBodyText(pcControllerDisconnectText);
        }

        void TransitionInMainMenu()
        {
            mainMenuScreen.TransitionIn();
            activeScreen = mainMenuScreen;
        }

        void HandleMainScreenSelection()
        {
            // Any selection without a case leaves activeScreen unchanged.
            switch(mainMenuScreen.MainMenuSelection)
            {
                // NewGame, Quit and ResumeGame all end the menu flow by clearing activeScreen; the
                // caller tells them apart through MainMenuSelection.
                case MainMenuSelection.NewGame:
                    activeScreen = null;
                    break;

                case MainMenuSelection.LoadGame:
                    activeScreen = loadScreen;
                    loadScreen.TransitionIn();
                    break;

                case MainMenuSelection.Quit:
                    activeScreen = null;
                    break;

                case MainMenuSelection.ResumeGame:
                    activeScreen = null;
                    break;

                case MainMenuSelection.UnlockFullGame:
                    // Builds that are always demos show the title demo screen instead of the
                    // purchase flow.
                    if(alwaysDemoMode)
                    {
                        activeScreen = titleDemoScreen;
                        titleDemoScreen.TransitionIn();
                    }
                    else
                    {
                        activeScreen = purchaseManager;
                        purchaseManager.TransitionIn();
                    }
                    break;
                
                case MainMenuSelection.Options:
                    optionsScreen.TransitionIn();
                    activeScreen = optionsScreen;
                    break;

                case MainMenuSelection.Credits:
                    creditsScreen.TransitionIn();
                    activeScreen = creditsScreen;
                    break;
            }
        }

        void HandleMainMenuTransitionOutComplete()
        {
            if(activeScreen == mainMenuScreen)
            {
                HandleMainScreenSelection();
            }
            else if(activeScreen == loadScreen)
            {
                HandleLoadScreenTransitionOut();
            }
            else if(activeScreen == purchaseManager)
            {
                // The purchaseManager field is typed PurchaseManager, so this reads its own
                // IsHidden, which also waits for its error screen; Update reached this branch
                // through the Screen-typed activeScreen, which uses the base property.
                if(purchaseManager.IsHidden)
                {
                    // Demo mode is rechecked here so a completed purchase is reflected in the
                    // rebuilt menu.
                    CheckIfDemoMode();
                    TransitionInMainMenu();
                }
            }
            else if(activeScreen == optionsScreen)
            {
                if(optionsScreen.IsHidden)
                {
                    TransitionInMainMenu();
                }
            }
            else if(activeScreen == creditsScreen)
            {
                if(creditsScreen.IsHidden)
                {
                    TransitionInMainMenu();
                }
            }
            else if(activeScreen == controllerSelectScreen)
            {
                if(controllerSelectScreen.IsHidden)
                {
                    TransitionInMainMenu();
                }
            }
            else if(activeScreen == titleDemoScreen)
            {
                if(titleDemoScreen.IsHidden)
                {
                    TransitionInMainMenu();
                }
            }
        }

        void HandleLoadScreenTransitionOut()
        {
            // A null LoadedGame means the load screen closed without choosing a save, so the main
            // menu comes back; otherwise the menu flow ends and the caller reads LoadedGame.
            if(loadScreen.LoadedGame == null)
            {
                TransitionInMainMenu();
            }
            else
            {
                activeScreen = null;
            }
        }

        void InitializeControllerSelectScreen(BuildPlatform buildPlatform, SoundManager soundManager, SpriteFont subTitleFont, SpriteFont bodyFont, ContentManager content)
        {
            if(buildPlatform == BuildPlatform.Xbox360)
            {
                controllerSelectScreen = new ControllerSelectScreenXbox(inputLibrary, soundManager, subTitleFont, content);
            }
            else
            {
                controllerSelectScreen = new ControllerSelectScreenPC(inputLibrary, soundManager, subTitleFont, bodyFont, content);
            }
        }

        void InitializeControllerDisconnectScreen(Rectangle parentScreenRect, ContentManager content, SoundManager soundManager,
            SpriteFont subTitleBodyFont, SpriteFont bodyFont) {

            Texture2D disconnectIcon = content.Load<Texture2D>("Icons/SmashedDrillshipIcon");

            controllerDisconnectScreen = new WarningScreen(
                content, inputLibrary, soundManager, "Active Controller Disconnected",
                parentScreenRect, subTitleBodyFont, bodyFont, disconnectIcon);

            // 670 by 270 is the outer size, set before centring because CenterObject uses the
            // resulting ScreenRect.
            controllerDisconnectScreen.ResizeScreen(
                670, 270, ResizeType.OuterSize);

            controllerDisconnectScreen.Position = UIHelper.CenterObject(
                parentScreenRect, controllerDisconnectScreen.ScreenRect);

            // Color is a struct, so each gradient color is copied, given alpha 250 and assigned
            // back; setting A on the property value directly would not compile.
            Color backgroundGradientColorStart = controllerDisconnectScreen.BackgroundGradientColorStart;
            backgroundGradientColorStart.A = 250;
            controllerDisconnectScreen.BackgroundGradientColorStart = backgroundGradientColorStart;

            Color backgroundGradientColorEnd = controllerDisconnectScreen.BackgroundGradientColorEnd;
            // The end color takes the same alpha so the whole gradient is equally opaque.
            backgroundGradientColorEnd.A = backgroundGradientColorStart.A;
            controllerDisconnectScreen.BackgroundGradientColorEnd = backgroundGradientColorEnd;

            // Rebuilt after both colors are set so the gradient uses the new alpha.
            controllerDisconnectScreen.RebuildGradient();
        }
        #endregion Methods 
    }
}
