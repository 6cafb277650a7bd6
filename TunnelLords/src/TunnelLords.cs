/*
 * Game entry class that wires the shared services together and routes every frame. The constructor
 * reads saved settings and sets up rendering before the graphics device exists. LoadContent builds
 * input, sound, music, the menus, the mine map and the in-game screens. Update runs the main menu,
 * the map or an in-game screen according to gameState, and each part signals hand-offs through
 * flags the loop reads, such as IsHidden, GameScreenState, IsDead and GameWon. Starting a new game
 * and loading a saved one both end in InitializeGame, which rebuilds every per-game object.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using System;
using System.Collections.Generic;
using GameUtilities.Sound;
using GameUtilities.Input;
using GameUtilities.XnaStorage;
using GameUtilities.UserInterface;
using System.Xml.Serialization;
using GameUtilities;
using TunnelLords.Screens;
using TunnelLords.Settings;
using TunnelLordsData;
using TunnelLords.Persistence;
using TunnelLords.Map;
using TunnelLords.Drillship;

namespace TunnelLords
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class TunnelLords : Microsoft.Xna.Framework.Game
    {
        private const string itchUrl = "https://alberex.itch.io/tunnel-lords";

        /// <summary>
        /// Compile-time platform choice; it decides the demo suffix on the version, whether gamer
        /// services and the Xbox manager exist, and which persistence source the screens use.
        /// </summary>
        private const BuildPlatform buildPlatform = BuildPlatform.PCDemo;

        private const bool isDebugMode = false;

        /// <summary>
        /// Passed once to RenderManager in the constructor.
        /// </summary>
        private bool resizeClientAreaOnly = false;
        private readonly GraphicsDeviceManager graphics;
        private readonly string version = "1.4.4";
        /// <summary>
        /// Folder under the user's Personal special folder; settings are read from it and the menus
        /// and screens receive it. The constructor creates it before reading settings.
        /// </summary>
        private readonly string gameWindowsWorkingDirectory;        
        
        private Xbox360Manager xbox360Manager;
        private MainMenuController mainMenuController;
        /// <summary>
        /// Created with the object rather than in LoadContent, so it already exists when
        /// LoadContent hands it to RenderManager and initializes its screens.
        /// </summary>
        private readonly ScreenController inGameScreenController = new ScreenController();
        private RewardManager rewardManager;
        /// <summary>
        /// Selects which part Update runs; Draw also passes it to RenderManager.
        /// </summary>
        private GameState gameState;

        private InputLibrary inputLibrary;

        private SoundManager soundManager;
        private MusicManager musicManager;

        private BulletinManager bulletinManager;
        private MineMap map;

        private SettingsManager settingsManager;

        /// <summary>
        /// Null until InitializeGame. LoadContent still passes this null value to the in-game
        /// screens, which receive the real object later through SetDrillshipStateInfo.
        /// </summary>
        private DrillshipStateInfo drillshipStateInfo;

        private SpriteFont titleFont, bodyFont;
        private TaskManager taskManager;
        private AchievementManager achievementManager;

        private GameBuilder gameBuilder;

        private MineMetaData mineData;

        /// <summary>
        /// Created only by AddSafeArea, which LoadContent calls in debug mode.
        /// </summary>
        private SafeAreaOverlay SafeArea;
        private RenderManager renderManager;
        private CargoGaugeManager cargoGaugeManager;
        private SettingsData settingsData;

        public TunnelLords()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Demo-only builds add " Demo" to the version text.
            if (buildPlatform.AlwaysDemoMode())
            {
                version += " Demo";
            }

            // CreateDirectory does nothing when the folder already exists, so every start can call
            // it.
            gameWindowsWorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/My Games/Tunnel Lords";
            System.IO.Directory.CreateDirectory(gameWindowsWorkingDirectory);

            settingsManager = new SettingsManager(buildPlatform, gameWindowsWorkingDirectory);
            // Settings must be read before RenderManager is built, because RenderManager takes the
            // saved resolution.
            settingsData = settingsManager.DeserializeSettings();

            renderManager = new RenderManager(graphics, Window, settingsData.ResolutionData, resizeClientAreaOnly);

            //this game component allows for user attention if the guide is hit and the game might need to pause
            if (buildPlatform.Xbox360GuideAvailable())
            {
                // Added only where the guide exists; LoadContent creates Xbox360Manager under the
                // same test.
                Components.Add(new GamerServicesComponent(this));
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load content.
        /// </summary>
        protected override void Initialize()
        {
            // XNA's base Initialize is what calls LoadContent, so this call must stay.
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Uses the saved resolution, as the constructor did.
            renderManager.InitializeLoadContent(settingsData.ResolutionData.ResolutionWidth, settingsData.ResolutionData.ResolutionHeight);

            UIHelper.SetGraphicsDevice(GraphicsDevice);

            // The level data supplies the map size, town row and trial end depth used by
            // GameBuilder, BulletinManager and MineMap below.
            mineData = new MineMetaData(Content.Load<MapLevelData[]>("MapData"));

            inputLibrary = new InputLibrary(this, settingsData.InputData.ControllerVibrates, settingsData.InputData.PrimaryControlInput);

            soundManager = new SoundManager(this, settingsData.SoundData.Muted, settingsData.SoundData.Volume);
            musicManager = new MusicManager(this, settingsData.MusicData.Muted, settingsData.MusicData.Volume);

            // As components, sound and music are updated by base.Update each frame.
            Components.Add(soundManager);            
            Components.Add(musicManager);

            if (buildPlatform.Xbox360GuideAvailable())
            {
                xbox360Manager = new Xbox360Manager(buildPlatform, inputLibrary, false);
            }

            titleFont = Content.Load<SpriteFont>("Fonts/TitleFont");
            bodyFont = Content.Load<SpriteFont>("Fonts/BodyFont");

            bulletinManager = new BulletinManager(Content, mineData.TownYLevel, settingsData.Bulletins);

            // PC storage unless the guide platform is present.
            PersistenceSource persistenceSource = PersistenceSource.PC;

            if (buildPlatform.Xbox360GuideAvailable())
            {
                persistenceSource = PersistenceSource.Xbox360;
            }

            mainMenuController = new MainMenuController(Content, inputLibrary, soundManager, musicManager, titleFont, bodyFont, persistenceSource,
                version, bulletinManager, renderManager, buildPlatform, itchUrl, gameWindowsWorkingDirectory, settingsManager);

            renderManager.AddScreenControllers(mainMenuController, inGameScreenController);

            gameBuilder = new GameBuilder(Content, false, mineData.MapWidthInTiles, mineData.MapHeightInTiles, mineData.TownYLevel, mineData.TrialEndDepth);

            // One mineral dictionary is shared by the cargo gauges, the in-game screens and the
            // map.
            Dictionary<string, Mineral> mineralDic = BuildMineralDic();

            cargoGaugeManager = new CargoGaugeManager(mineralDic);

            inGameScreenController.InitializeScreens(Content, inputLibrary, soundManager, titleFont, bodyFont, drillshipStateInfo,
                mineralDic, persistenceSource, buildPlatform, itchUrl, gameWindowsWorkingDirectory);
            
            map = new MineMap(GraphicsDevice, Content, inputLibrary, mineData, renderManager.MapScreenRectangle, soundManager, musicManager,
                bodyFont, titleFont, mineralDic, false, cargoGaugeManager, gameBuilder.MapTileArrayLength);

            // The game opens on the controller-select screen with title music, and gameState
            // starts at MainMenu to match.
            mainMenuController.TransitionInControllerSelectScreen(false, mainMenuController.CheckIfDemoMode());

            gameState = GameState.MainMenu;

            musicManager.PlayTrack("TitleTrack", true, false, 0f);

            if (isDebugMode)
            {
                AddSafeArea();
            }
        }


        //get mineral Data then build up hashtable of minerals
        private Dictionary<string, Mineral> BuildMineralDic()
        {
            // The keys come from a loaded dictionary, so they are already unique and Add cannot
            // meet a duplicate.
            Dictionary<string, MineralData> mineralDataDic = Content.Load<Dictionary<string, MineralData>>("MineralData");

            Dictionary<string, Mineral> mineralDic = new Dictionary<string, Mineral>();

            foreach (KeyValuePair<string, MineralData> kvp in mineralDataDic)
            {
                mineralDic.Add(kvp.Key, new Mineral(kvp.Value, Content));
            }

            return mineralDic;
        }


        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Components such as sound and music still update even when the checks below return
            // early.
            base.Update(gameTime);

            //if the guide is visible the game shouldn't update at all
            if (xbox360Manager != null && xbox360Manager.IsXbox360GuideVisible(buildPlatform))
            {
                return;                
            }

            // When a controller game loses its controller, every update goes to the main menu
            // until the menu reports the controller connected again.
            if (inputLibrary.PrimaryInputDevice == InputDevice.Controller &&
                !inputLibrary.IsActiveControllerConnected)
            {
                mainMenuController.ActiveControllerConnected = false;
            }

            if (!mainMenuController.ActiveControllerConnected)
            {
                mainMenuController.Update(gameTime);
                return;
            }

            // xbox360Manager is non-null here because it is created under the same condition.
            if(buildPlatform.Xbox360GuideAvailable())
            {
                xbox360Manager.Update(map.GameWinning, gameState);
            }

            // The HUD updates whenever a map is loaded, whatever gameState is, and the demo flag
            // is pushed to the map every frame.
            if (map.IsMapLoaded)
            {
                map.SetTrialMode(mainMenuController.CheckIfDemoMode());
                map.UpdateHud(gameTime);
            }

            if (isDebugMode)
            {
                UpdateCheatAndDebug();
            }

            switch (gameState)
            {
                case GameState.Map:
                    UpdateMap(gameTime);
                    break;
                case GameState.MainMenu:
                    UpdateMainMenuController(gameTime);
                    break;
                case GameState.InGameScreen:
                    UpdateInGameScreenManager(gameTime);
                    break;
                // GameOver lasts one update, because EndGame moves the state to MainMenu.
                case GameState.GameOver:
                    EndGame();
                    break;
            }
        }

        private void UpdateMainMenuController(GameTime gameTime)
        {
            mainMenuController.Update(gameTime);

            //the main menu has finished it's state, so control is handed over to the rest of the game
            if (mainMenuController.IsHidden)
            {
                // ResumeGame only restarts the in-game music; the existing map and per-game
                // objects are reused.
                switch (mainMenuController.MainMenuSelection)
                {
                    case MainMenuSelection.NewGame:
                        StartNewGame();
                        break;
                    case MainMenuSelection.ResumeGame:
                        musicManager.PlayTrack("InGameMusic", true);
                        break;
                    case MainMenuSelection.Quit:
                        Exit();
                        break;
                }

                // A loaded save is applied once and then cleared, so it is not loaded again the
                // next time the menu hides.
                if (mainMenuController.LoadedGame != null)
                {
                    LoadGame(mainMenuController.LoadedGame);
                    mainMenuController.LoadedGame = null;
                }

                // Every hidden-menu outcome leaves the state at Map.
                gameState = GameState.Map;
            }
        }

        private void UpdateInGameScreenManager(GameTime gameTime)
        {
            inGameScreenController.Update(gameTime);

            // Leaving a screen returns to the map and clears the map's screen request; otherwise
            // UpdateMap would open the screen again on the next frame.
            if (inGameScreenController.IsHidden)
            {
                gameState = GameState.Map;
                map.GameScreenState = InGameScreenState.None;

                // A purchase request overrides the return to the map: it opens the main menu's
                // purchase screen and skips task handling.
                if (inGameScreenController.GotoPurchaseScreen)
                {
                    inGameScreenController.GotoPurchaseScreen = false;
                    gameState = GameState.MainMenu;
                    mainMenuController.TransitionInPurchaseManager(map.IsMapLoaded, mainMenuController.CheckIfDemoMode());
                    return;
                }

                // A non-null TaskKey means a task was shown, so the task is checked for completion
                // as the screen closes.
                if (inGameScreenController.TaskKey != null)
                {
                    TranisitionOutTaskScreen();
                }
            }
        }

        //Cheat button helps to test some features in playtest versions
        private void UpdateCheatAndDebug()
        {
            if (inputLibrary.CheckForCommandPressed(InputCommands.CheatMode))
            {
                if (drillshipStateInfo == null)
                {
                    return;
                }

                drillshipStateInfo.ToggleCheatMode();
            }

            if (inputLibrary.CheckForCommandPressed(InputCommands.ReduceHealth))
            {
                //drops health by 5%
                drillshipStateInfo.ChangeHealth(-1 * (drillshipStateInfo.MaxHealth) * .05f);
            }

            if (inputLibrary.CheckForCommandPressed(InputCommands.ShowSafeArea))
            {
                //show safe area
                SafeArea.Visible = !SafeArea.Visible;

                // Setting this false makes Update hand control to the main menu until it becomes
                // true again.
                mainMenuController.ActiveControllerConnected = false;
            }


            // In the map state, one press accomplishes the spaceport, rocket and cheat-launch
            // rewards.
            if (gameState == GameState.Map && inputLibrary.CheckForCommandPressed(InputCommands.LaunchRocket))
            {
                rewardManager.AccomplishReward("BuildSpacePort");
                rewardManager.AccomplishReward("BuildRocket");
                rewardManager.AccomplishReward("CheatLaunchRocket");
            }
        }


        private void TranisitionOutTaskScreen()
        {
            // An unfinished task leaves the key and task data in place. A completed one grants the
            // reward named by the same key and clears the screen's task data.
            if (!taskManager.AttemptCompleteTask(inGameScreenController.TaskKey))
            {
                return;
            }

            rewardManager.AccomplishReward(inGameScreenController.TaskKey);

            inGameScreenController.SetTaskData(null);
        }


        private void UpdateMap(GameTime gameTime)
        {
            map.Update(gameTime);

            // Only one outcome is taken per frame: an open screen comes before death, and death
            // before a win.
            if (map.GameScreenState != InGameScreenState.None)
            {
                InGameScreenTransition();

            }
            else if (map.IsDead)
            {
                // Death goes through GameOver, so EndGame runs on the next update; a win calls
                // EndGame at once.
                gameState = GameState.GameOver;
            }
            else if (map.GameWon) //game won can actually occur in a variety of scenerios and cause end game transitions
            {
                EndGame();
            }

            // Checked after the outcomes above, so it can override a state set earlier in this
            // frame; it also resets the drillship sounds while the menu is up.
            if (inputLibrary.CheckForCommandPressed(InputCommands.OpenTitleMenu))
            {
                musicManager.PlayTrack("TitleTrack", true, false, 0f);
                gameState = GameState.MainMenu;
                mainMenuController.TransitionIn(map.IsMapLoaded, mainMenuController.CheckIfDemoMode());
                map.ResetDrillshipSounds();
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // What the render manager draws depends on gameState; base.Draw then draws components
            // such as the safe-area overlay.
            renderManager.Render(gameState);
            
            base.Draw(gameTime);
        }
        
        private void InGameScreenTransition()
        {
            // Screens that need data get it here before the transition; other screens open with no
            // setup.
            switch (map.GameScreenState)
            {
                //screen needs to be initialized with data
                case InGameScreenState.BulletinScreen:
                    inGameScreenController.SetBulletinData(map.BulletinData);
                    // The bulletin data is handed over and cleared on the map, so it is used once.
                    map.BulletinData = null;
                    break;
                case InGameScreenState.TaskScreen:
                    HandleTaskManager();
                    break;
                case InGameScreenState.SaveScreen:
                    SaveGame();
                    break;
            }

            // Read again after setup; if the map now reports no screen, play stays on the map.
            if (map.GameScreenState == InGameScreenState.None)
            {
                return;
            }

            gameState = GameState.InGameScreen;

            // Fuel and repair prices follow the drillship's current multipliers each time a screen
            // opens.
            inGameScreenController.SetDiscounts(drillshipStateInfo.FuelPurchaseMultiplier,
                                                drillshipStateInfo.RepairPurchaseMultiplier);

            inGameScreenController.TransitionIn(map.GameScreenState);
        }


        private void HandleTaskManager()
        {
            // The task offered is chosen from the tiles the map reports as spanned.
            List<Tile> tilesSpanned = map.GetTilesSpanned();
            TaskData taskData = taskManager.GetTask(tilesSpanned);
            
            inGameScreenController.SetTaskData(taskData);
        }

        //bundles the state of the game into a one structure
        private void SaveGame()
        {
            // Collects the drillship state, tiles, location, task lists and finished bulletins
            // into one save object; this method only passes it on to the in-game screens.
            SavedGameBuilder savedGameBuilder = new SavedGameBuilder();

            DrillshipGameSaveData gameData = savedGameBuilder.BuildSavedGame(drillshipStateInfo.PrepareSavedata(), map.PrepareSaveData(),
                map.CurrentLocation, taskManager.GetCompletedTasks, taskManager.GetOpenTasks, bulletinManager.GetCompletedBulletinNames());

            inGameScreenController.SetSaveData(gameData);
        }

        private void LoadGame(DrillshipGameSaveData loadedGame)
        {
            // The tiles come from the save, while the demo flag comes from the build platform.
            Tile[] tiles = gameBuilder.BuildMap(loadedGame.Tiles, mineData.MapHeightInTiles, buildPlatform.AlwaysDemoMode());

            InitializeGame(tiles, loadedGame);
        }


        private void StartNewGame()
        {
            Tile[] mineTiles;

            // New games start at column 3 of the town row; the builder fills mineTiles and returns
            // the starting save data.
            DrillshipGameSaveData newGame = gameBuilder.BuildNewGame(out mineTiles, new Point(3, mineData.TownYLevel));

            InitializeGame(mineTiles, newGame);
        }


        /// <summary>
        /// Shared by new and loaded games. The drillship state is created first because the
        /// screens, map, achievements and rewards all take it.
        /// </summary>
        private void InitializeGame(Tile[] tiles, DrillshipGameSaveData saveData)
        {
            //always default to start playing in game music
            musicManager.PlayTrack("InGameMusic", true);

            bulletinManager.ResetBulletins(saveData.CompletedBulletins);

            drillshipStateInfo = new DrillshipStateInfo(saveData.DrillshipData, cargoGaugeManager);

            inGameScreenController.SetDrillshipStateInfo(drillshipStateInfo);

            map.ChangeMap(drillshipStateInfo, saveData.Location, bulletinManager, tiles);

            renderManager.AddMap(map);

            // The last game's manager stops hearing the shared map; the new one starts from the
            // achievements saved so far.
            if (achievementManager != null)
            {
                achievementManager.ActiveMineMap = null;
            }
            achievementManager = settingsManager.InitializeAchievementManager(map, drillshipStateInfo);
            // Each new manager gets this handler, so achievements from the current game are
            // written to settings.
            achievementManager.AchievementOccurred += AchiementEventOccured;

            //rewards/Events are rebuilt every time a new game is loaded or started
            SetRewardManager(saveData);

            // The task manager is rebuilt from the save's completed and open task lists.
            taskManager = new TaskManager(Content, saveData.CompletedTasks, saveData.OpenTasks);
            gameState = GameState.Map;
        }


        /// <summary>
        /// Settings are read again from disk and only the achievements are replaced, so the other
        /// saved settings are written back unchanged.
        /// </summary>
        private void AchiementEventOccured(GameEvent gameEvent)
        {
            if (gameEvent is AchievementEarned)
            {
                Console.WriteLine((gameEvent as AchievementEarned).GameAchievement.ToString());

                // The manager sets the flag after this handler, so it is set here for the write.
                AchievementsData achievementsData = achievementManager.GetAchievementsData();
                achievementsData.Achievements[(gameEvent as AchievementEarned).GameAchievement] = true;
                SettingsData settings = settingsManager.DeserializeSettings();
                settings.AchievementsData = achievementsData;
                settingsManager.SerializeSettings(settings);
            }
        }

        private void SetRewardManager(DrillshipGameSaveData saveData)
        {
            bool rocketBuilt = false;

            if (saveData.CompletedTasks != null)
            {
                // A completed BuildRocket task counts as the rocket having been built; a null
                // list from a save means no.
                rocketBuilt = saveData.CompletedTasks.Contains("BuildRocket");
            }

            rewardManager = new RewardManager(map, drillshipStateInfo, rocketBuilt, musicManager);
        }

        private void EndGame()
        {
            // The map is removed before TransitionIn reads IsMapLoaded.
            map.RemoveMap();

            gameState = GameState.MainMenu;
            mainMenuController.TransitionIn(map.IsMapLoaded, mainMenuController.CheckIfDemoMode());

            // Fades any takeoff sound still playing and restarts the title track.
            soundManager.FadeSound("RocketTakeoff");
            musicManager.PlayTrack("TitleTrack", true, false, 15f);

        }


        /// <summary>
        /// The overlay starts hidden, and the ShowSafeArea command toggles it.
        /// </summary>
        private void AddSafeArea()
        {
            SafeArea = new SafeAreaOverlay(this);
            Components.Add(SafeArea);
            SafeArea.Visible = false;
        }
    }
}
