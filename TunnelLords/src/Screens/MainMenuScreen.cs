/*
 * Main menu screen showing a single-column text menu over a splash image, with a version label and
 * an input-instruction list. RebuildMainMenu chooses the menu items from whether a game is in
 * progress and whether demo mode is on. Accept maps the highlighted item's text to a
 * MainMenuSelection and transitions out, and Exit selects Quit directly. The instruction list is
 * rebuilt whenever the primary input device changes; each rebuild assigns LayerDepth and Position
 * to themselves so the new list takes the current depth and placement.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Gauges;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.ScreenTransitions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords.Screens
{
    class MainMenuScreen : Screen, IMoveTransition
    {
        #region Fields
        readonly Menu1DColumn mainMenu;        
        readonly SpriteFont subTitleFont;
        readonly SpriteFont bodyFont;
        readonly ContentManager content;
        /// <summary>
        /// Offset added to the splash's bottom-left corner to place the version label.
        /// </summary>
        readonly Vector2 versionRelativePos;

        /// <summary>
        /// These strings are both the displayed item text and the values HandleMenuSelection
        /// switches on, so editing one changes both.
        /// </summary>
        const string resumeGame = "Resume Game";
        const string startNewGame = "Start New Game";
        const string loadGame = "Load Game";
        const string quit = "Quit";
        const string options = "Options";
        const string credits = "Credits";
        const string purchaseGame = "Unlock Full Game";

        /// <summary>
        /// Not readonly because BuildInstructionsList replaces it with a new instance on every
        /// input change.
        /// </summary>
        ListOfGraphicsAndText instructions;                
        readonly StaticSprite splash = new StaticSprite();
        readonly LabelAndValue version = new LabelAndValue();
        bool isDemoMode;
        bool isGameInProgress;
        #endregion

        #region Constructor
        public MainMenuScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, SpriteFont subTitleFont, SpriteFont bodyFont, 
                              string versionString, Vector2 versionRelativePos, bool isDemoMode) 
                              : base(inputLibrary, soundManager)
        {
            this.versionRelativePos = versionRelativePos;
            this.content = content;
            this.isDemoMode = isDemoMode;
            this.bodyFont = bodyFont;
            this.subTitleFont = subTitleFont;
            version.SetBothFonts(content.Load<SpriteFont>("Fonts/SubBodyFont"));
            version.Label = "Version: ";
            version.ValueString = versionString;
            mainMenu = new Menu1DColumn(content, inputLibrary, soundManager);
            mainMenu.SetCancelSound(null);
            // The menu starts with no game in progress.
            RebuildMainMenu(false, isDemoMode);
            splash.Initialize(LoadTexture("SplashScreen"));
            // Runs after the splash is initialized and before Position is set, because the
            // Position setter reads the splash's rectangle and writes instructions.Position, and
            // instructions is null until this builds it.
            BuildInstructionsList(inputLibrary.PrimaryInputDevice);
            inputLibrary.PrimaryInputChanged += BuildInstructionsList;            
            Position = Vector2.Zero;
        }
        #endregion

        #region Properties
        public MainMenuSelection MainMenuSelection { get; set; }
        public bool IsDemoMode { get { return isDemoMode; } }
        public bool IsGameInProgress { get { return isGameInProgress; } }
        public int ScreenWidth { get { return UIHelper.DesignScreenWidth; } }
        public int ScreenHeight { get { return UIHelper.DesignScreenHeight; } }
        #endregion
        
        #region Layer Depth
        /// <summary>
        /// Draw depth.
        /// </summary>
        public float LayerDepth
        {
            get 
            {                                                 
                return mainMenu.LayerDepth;
            }

            set 
            {                 
                version.LayerDepth = value;
                mainMenu.LayerDepth = value;
                instructions.LayerDepth = value;
                // The splash sits 0.05 above the other elements' depth; the getter reports the
                // menu's depth.
                splash.LayerDepth = value + .05f;
            }
        }
        #endregion

        #region Position
        /// <summary>
        /// Position of screen in world space with origin at top-left. The screen positions are
        /// all relative to this position.
        /// </summary>
        public Vector2 Position
        {
            get { return splash.Position; }
            set
            {
                splash.Position = value;
                mainMenu.Position = value + new Vector2(250, 280);
                // The version label is placed from the splash's rectangle, not from value, so the
                // splash must be positioned first, as the line above does. For example, a splash
                // whose bottom edge is 720 and left edge is 0 puts the label at (0, 720) plus
                // versionRelativePos.
                version.Position = new Vector2(splash.ScreenRect.Left, splash.ScreenRect.Bottom) + versionRelativePos;
                // The menu sits at (250, 280) and the instructions at (780, 300), both relative to
                // the screen origin.
                instructions.Position = value + new Vector2(780, 300);
            }
        }
        #endregion
              
        #region Public Methods
        /// <summary>
        /// The items appear in this order: Resume Game (only with a game in progress), Start New
        /// Game, Load Game, Unlock Full Game (only in demo mode), Options, Credits, Quit. With no
        /// game in progress and no demo mode there are five items; with both set there are seven.
        /// </summary>
        public void RebuildMainMenu(bool isGameInProgress, bool isDemoMode)
        {
            this.isGameInProgress = isGameInProgress;
            this.isDemoMode = isDemoMode;
            mainMenu.ClearItems();

            if (isGameInProgress)
                AddMenuItem(resumeGame);

            AddMenuItem(startNewGame);
            AddMenuItem(loadGame);

            if (isDemoMode)
                AddMenuItem(purchaseGame);

            AddMenuItem(options);            
            AddMenuItem(credits);            
            AddMenuItem(quit);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>        
        public override void Update(GameTime gameTime)
        {                              
            // The menu updates every frame, but input is read only while the screen is active.
            mainMenu.Update(gameTime);

            if (IsActive)
            {                                
                mainMenu.UpdateInput();

                // Accept is checked first, so if Accept and Exit are pressed in the same frame,
                // Accept wins.
                if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
                    HandleMenuSelection();
                else if (inputLibrary.CheckForCommandPressed(InputCommands.Exit))
                {
                    MainMenuSelection = MainMenuSelection.Quit;
                    TransitionOut();
                }
            }            
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        public override void Draw(SpriteBatch batch)
        {
            version.Draw(batch);
            splash.Draw(batch);            
            mainMenu.Draw(batch);                        
            instructions.Draw(batch);
            base.Draw(batch);
        }
        
        /// <summary>
        /// Sets the main menu selection.
        /// </summary>
        void HandleMenuSelection()
        {
            // AddMenuItem adds only TextMenuItem instances, and the command text is matched
            // against the constants above.
            switch ((mainMenu.GetHighlightedItem as TextMenuItem).MenuCommand)
            {
                case startNewGame: MainMenuSelection = MainMenuSelection.NewGame; break;                
                case loadGame: MainMenuSelection = MainMenuSelection.LoadGame; break;
                case quit: MainMenuSelection = MainMenuSelection.Quit; break;
                case resumeGame: MainMenuSelection = MainMenuSelection.ResumeGame; break;
                case options: MainMenuSelection = MainMenuSelection.Options; break;
                case purchaseGame: MainMenuSelection = MainMenuSelection.UnlockFullGame; break;
                case credits: MainMenuSelection = MainMenuSelection.Credits; break;
            }
            // The screen transitions out even when no case matches, in which case
            // MainMenuSelection keeps its previous value.
            TransitionOut();
        }

        void AddMenuItem(string text)
        {
            mainMenu.Add(new TextMenuItem(text, subTitleFont));
        }        

        void BuildInstructionsList(PrimaryInputChange primaryInputChange)
        {
            BuildInstructionsList(primaryInputChange.NewPrimaryInputDevice);
        }

        void BuildInstructionsList(InputDevice newPrimaryInputDevice)
        {
            instructions = new ListOfGraphicsAndText(bodyFont);
            // This self-assignment reads the menu's current depth and applies it to the new list;
            // at the end, Position = Position does the same for placement.
            LayerDepth = LayerDepth;

            if (newPrimaryInputDevice == InputDevice.Keyboard)
            {
                string keyPath = "UserInterface/KeyboardKeys/";
                instructions.AddGraphic(LoadTexture(keyPath + "UpKey"), " Move Up Menu");
                instructions.AddGraphic(LoadTexture(keyPath + "DownKey"), " Move Down Menu");                                                
                instructions.AddGraphic(LoadTexture(keyPath + "CTRLKey"), " Select");                
                instructions.AddGraphic(LoadTexture(keyPath + "ESCKey"), " Exit");
            } else {
                // The controller list has two entries and shows no exit entry.
                string xboxPath = "UserInterface/ControllerButtons/xboxControllerButton";                
                instructions.AddGraphic(LoadTexture("UserInterface/ControllerButtons/xboxControllerDPad"), " Move Up/Down Menu");                                                                
                instructions.AddGraphic(LoadTexture(xboxPath + "A"), " Select");                            
            }

            Position = Position;
        }

        Texture2D LoadTexture(string filename)
        {
            return content.Load<Texture2D>(filename);
        }        
        #endregion        
    }
}
