/*
 * Shows the options screen over a splash image: a title, an OptionsMenu of toggles and a
 * resolution picker, and a list of control hints for the current primary input device. Selecting
 * an item applies the change at once to the input, sound, music, bulletin or render manager.
 * RebuildMenu then recreates every item from the live state and highlights the changed entry again
 * by its name. Saving writes the live state through SettingsManager, and Cancel reloads the saved
 * settings and reapplies them, so unsaved changes are dropped. The hint list is rebuilt when the
 * primary device changes, and when the highlight moves onto or off the resolution item.
 */
using System;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.ScreenTransitions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Settings;
using TunnelLordsData;

namespace TunnelLords.Screens {
    class OptionsScreen : Screen, IMoveTransition {
        public OptionsScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
                             MusicManager musicManager, SpriteFont bodyFont, BulletinManager bulletinManager,
                             RenderManager renderManager, BuildPlatform buildPlatform,
                             SettingsManager settingsManager)
            : base(inputLibrary, soundManager) {
            // The title must exist before BuildInstructionsList runs, because that method reads
            // LayerDepth from the title and then sets Position, which places the instructions
            // under the title's rectangle.
            this.content = content;
            this.settingsManager = settingsManager;
            splashScreen.Initialize(content.Load<Texture2D>("SplashScreen"));
            this.musicManager = musicManager;
            this.bulletinManager = bulletinManager;
            this.renderManager = renderManager;
            this.bodyFont = bodyFont;
            optionsMenu = new OptionsMenu(content, inputLibrary, soundManager, buildPlatform, bodyFont);
            // The menu is given no cancel sound, and this screen handles Cancel itself in
            // HandleInput.
            optionsMenu.SetCancelSound(null);
            title = new StaticText(content.Load<SpriteFont>("Fonts/TitleFont")) {
                                                                                     Text = "Options"
                                                                                 };
            // The hint list is built before Position is assigned, because the Position setter also
            // moves the instructions and would otherwise find no list.
            BuildInstructionsList(inputLibrary.PrimaryInputDevice);
            Position = new Vector2(300, 300);
            inputLibrary.PrimaryInputChanged += BuildInstructionsList;
        }

        public int ScreenHeight {
            get { return 100; }
        }

        public int ScreenWidth {
            get { return 100; }
        }

        /// <summary>
        /// The getter reads only the title's depth. The setter pushes one depth to the menu, the
        /// title and the instructions, so all three stay on the same layer.
        /// </summary>
        public float LayerDepth {
            get { return title.LayerDepth; }
            set {
                optionsMenu.LayerDepth = value;
                title.LayerDepth = value;
                instructions.LayerDepth = value;
            }
        }

        /// <summary>
        /// Layout is anchored on the menu. The menu sits 30 above the given value, the title at x
        /// 780 and 30 below the menu's top, and the instructions 20 below the title's bottom. The
        /// getter returns the menu position, so setting (300, 300) puts the menu at (300, 270) and
        /// the title at y 300, and reading Position back gives (300, 270).
        /// </summary>
        public Vector2 Position {
            get { return optionsMenu.Position; }
            set {
                optionsMenu.Position = value + new Vector2(0, -30);
                title.Position = new Vector2(780, optionsMenu.Position.Y + 30);
                instructions.Position = new Vector2(780, title.ScreenRect.Bottom + 20);
            }
        }

        /// <summary>
        /// Each opening rebuilds the items from the current state with the first entry highlighted,
        /// then refreshes the hints for the current device.
        /// </summary>
        public override void TransitionIn() {
            RebuildMenu(optionsMenu.OptionsMenuItems[0].Name);
            optionsMenu.TransitionIn();
            BuildInstructionsList(inputLibrary.PrimaryInputDevice);
            base.TransitionIn();
        }

        /// <summary>
        /// The menu updates every frame, but input is read only while it is active. After input,
        /// the highlighted item's command text is checked for "Resolution:". The hints are rebuilt
        /// only when that result differs from the stored flag, which adds or removes the resolution
        /// hints.
        /// </summary>
        public override void Update(GameTime gameTime) {
            optionsMenu.Update(gameTime);
            if (optionsMenu.IsActive) {
                HandleInput();
                bool newHighlighted = (optionsMenu.GetHighlightedItem as TextMenuItem).MenuCommand.Contains("Resolution:");
                if (newHighlighted && !isChangeResolutionHighlighted || !newHighlighted && isChangeResolutionHighlighted) {
                    isChangeResolutionHighlighted = newHighlighted;
                    BuildInstructionsList(inputLibrary.PrimaryInputDevice);
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Layers are drawn in call order: splash, title, menu, hints, then whatever the base
        /// screen draws.
        /// </summary>
        public override void Draw(SpriteBatch batch) {
            splashScreen.Draw(batch);
            title.Draw(batch);
            optionsMenu.Draw(batch);
            instructions.Draw(batch);
            base.Draw(batch);
        }

        /// <summary>
        /// The menu moves its highlight first. Accept then takes precedence over Cancel, and Left
        /// or Right reach the resolution item only if neither was pressed. The resolution flag is
        /// the value Update stored on an earlier frame.
        /// </summary>
        private void HandleInput() {
            optionsMenu.UpdateInput();

            if (inputLibrary.CheckForCommandPressed(InputCommands.Accept)) {
                HandleMenuSelection();
                return;
            }

            if (inputLibrary.CheckForCommandPressed(InputCommands.Cancel)) {
                // The saved settings are restored before leaving, which undoes every change made
                // since the last save.
                ResetSettings();
                TransitionOut();
                return;
            }

            if (isChangeResolutionHighlighted) {
                if (inputLibrary.CheckForCommandPressed(InputCommands.MoveLeft)) {
                    SetStandardDisplaySize(false);
                    // Rebuilding refreshes the resolution label with the new size and keeps the
                    // highlight on that entry.
                    RebuildMenu("Resolution");
                }
                else if (inputLibrary.CheckForCommandPressed(InputCommands.MoveRight)) {
                    SetStandardDisplaySize(true);
                    RebuildMenu("Resolution");
                }
            }
        }

        /// <summary>
        /// Each label names the current state, so each case sets the opposite: choosing "Sound:
        /// Muted" unmutes. itemSelected is the OptionsMenuItem name passed to RebuildMenu, so the
        /// same entry is highlighted again after the rebuild.
        /// </summary>
        private void HandleMenuSelection() {
            TextMenuItem item = optionsMenu.GetSelectedItem() as TextMenuItem;
            // When the selection is not a TextMenuItem, the selection is cleared so it does not
            // stay pending on later frames.
            if (item == null) {
                optionsMenu.ClearSelectedItems();
                return;
            }

            string itemSelected;

            switch (item.MenuCommand) {
                case "Primary Input: Keyboard":
                    inputLibrary.PrimaryInputDevice = InputDevice.Controller;
                    itemSelected = "Input";
                    break;
                case "Primary Input: Controller":
                    inputLibrary.PrimaryInputDevice = InputDevice.Keyboard;
                    itemSelected = "Input";
                    break;
                case "Controller Vibration: On":
                    inputLibrary.VibrateAllowed = false;
                    itemSelected = "Vibrate";
                    break;
                case "Controller Vibration: Off":
                    inputLibrary.VibrateAllowed = true;
                    itemSelected = "Vibrate";
                    break;
                case "Sound: Muted":
                    soundManager.Muted = false;
                    itemSelected = "Sound";
                    break;
                case "Sound: Not Muted":
                    soundManager.Muted = true;
                    itemSelected = "Sound";
                    break;
                case "Music: Muted":
                    musicManager.Muted = false;
                    itemSelected = "Music";
                    break;
                case "Music: Not Muted":
                    musicManager.Muted = true;
                    itemSelected = "Music";
                    break;
                case "Story Bulletins: On":
                    bulletinManager.ShowBulletins = false;
                    itemSelected = "Bulletins";
                    break;
                case "Story Bulletins: Off":
                    bulletinManager.ShowBulletins = true;
                    itemSelected = "Bulletins";
                    break;
                case "Full Screen: On":
                    renderManager.SetFullScreen(false);
                    itemSelected = "Fullscreen";
                    break;
                case "Full Screen: Off":
                    renderManager.SetFullScreen(true);
                    itemSelected = "Fullscreen";
                    break;
                case "Detect & Use Native Resolution":
                    renderManager.DetectAndSetNativeResolution();
                    itemSelected = "Detect & Use Native Resolution";
                    // The menu is given the detected size so that its resolution entry matches the
                    // new display size.
                    optionsMenu.SetNativeResolution(renderManager.UserSetScreenWidth, renderManager.UserSetScreenHeight);
                    break;
                case "Save Settings And Return":
                    SaveSettings();
                    itemSelected = "Exit";
                    // The settings are saved and the screen starts to leave, but the menu is still
                    // rebuilt afterwards with the Exit entry highlighted.
                    TransitionOut();
                    break;
                // Any command not matched above, such as the resolution item whose label carries
                // the current size, steps the resolution up, the same as pressing Right.
                default:
                    SetStandardDisplaySize(true);
                    itemSelected = "Resolution";
                    break;
            }
            RebuildMenu(itemSelected);
        }

        /// <summary>
        /// The menu picks the next standard size up or down and returns it through the out
        /// parameters. The render manager then applies that size.
        /// </summary>
        public void SetStandardDisplaySize(bool increaseResolution) {
            int newWidth, newHeight;
            optionsMenu.SetStandardDisplaySize(out newWidth, out newHeight, increaseResolution);
            renderManager.SetDisplaySize(newWidth, newHeight);
        }

        /// <summary>
        /// Items are recreated in OptionsMenuItems order with labels taken from the live state. The
        /// entry whose name matches selectedMenuOption is then highlighted.
        /// </summary>
        private void RebuildMenu(string selectedMenuOption) {
            optionsMenu.ClearItems();
            foreach (OptionsMenu.OptionsMenuItem item in optionsMenu.OptionsMenuItems) {
                AddMenuItem(item.Name);
            }
            optionsMenu.SetToIndex(optionsMenu.GetSelectedIndex(selectedMenuOption));
        }

        /// <summary>
        /// Each entry pairs two labels with the current state flag, and a name not listed here adds
        /// no item. The resolution item is labelled from the render manager's user-set size.
        /// </summary>
        private void AddMenuItem(string menuItemName) {
            switch (menuItemName) {
                case "Vibrate":
                    optionsMenu.AddMenuItem("Controller Vibration: On", "Controller Vibration: Off",
                                            inputLibrary.VibrateAllowed, bodyFont);
                    break;
                case "Input":
                    optionsMenu.AddMenuItem("Primary Input: Keyboard", "Primary Input: Controller",
                                            inputLibrary.PrimaryInputDevice == InputDevice.Keyboard, bodyFont);
                    break;
                case "Sound":
                    optionsMenu.AddMenuItem("Sound: Muted", "Sound: Not Muted",
                                            soundManager.Muted, bodyFont);
                    break;
                case "Music":
                    optionsMenu.AddMenuItem("Music: Muted", "Music: Not Muted",
                                            musicManager.Muted, bodyFont);
                    break;
                case "Bulletins":
                    optionsMenu.AddMenuItem("Story Bulletins: On", "Story Bulletins: Off",
                                            bulletinManager.ShowBulletins, bodyFont);
                    break;
                case "Fullscreen":
                    optionsMenu.AddMenuItem("Full Screen: On", "Full Screen: Off",
                                            renderManager.FullScreen, bodyFont);
                    break;
                case "Detect & Use Native Resolution":
                    optionsMenu.AddMenuItem("Detect & Use Native Resolution", true, bodyFont);
                    break;
                case "Resolution":
                    optionsMenu.AddResolutionMenuItem(renderManager.UserSetScreenWidth, renderManager.UserSetScreenHeight);
                    break;
                case "Exit":
                    optionsMenu.AddMenuItem("Save Settings And Return", true, bodyFont);
                    break;
            }
        }

        /// <summary>
        /// Handles PrimaryInputChanged. The menu is rebuilt first because the Primary Input label
        /// follows the device, which also moves the highlight back to the first entry.
        /// </summary>
        private void BuildInstructionsList(PrimaryInputChange primaryInputChange) {
            RebuildMenu(optionsMenu.OptionsMenuItems[0].Name);
            BuildInstructionsList(primaryInputChange.NewPrimaryInputDevice);
        }

        /// <summary>
        /// A fresh list replaces the old one on each call. Assigning LayerDepth to itself copies
        /// the title's depth onto the new list, and resetting Position at the end lays the new list
        /// out under the title. The keyboard list shows Up and Down as separate keys, while the
        /// controller list uses one D-pad line. Resolution hints appear only while
        /// isChangeResolutionHighlighted is set.
        /// </summary>
        private void BuildInstructionsList(InputDevice newPrimaryInputDevice) {
            instructions = new ListOfGraphicsAndText(bodyFont);
            LayerDepth = LayerDepth;
            if (newPrimaryInputDevice == InputDevice.Keyboard) {
                string path = "UserInterface/KeyboardKeys/";
                instructions.AddGraphic(LoadTexture(path + "UpKey"), " Move Up Menu");
                instructions.AddGraphic(LoadTexture(path + "DownKey"), " Move Down Menu");
                if (isChangeResolutionHighlighted) {
                    instructions.AddGraphic(LoadTexture(path + "LeftKey"), " Decrease Resolution");
                    instructions.AddGraphic(LoadTexture(path + "RightKey"), " Increase Resolution");
                }
                instructions.AddGraphic(LoadTexture(path + "CTRLKey"), " Change Setting");
                instructions.AddGraphic(LoadTexture(path + "ESCKey"), " Discard Setting Changes");
            }
            else {
                string path = "UserInterface/ControllerButtons/xboxControllerButton";
                instructions.AddGraphic(LoadTexture("UserInterface/ControllerButtons/xboxControllerDPad"), " Move Up/Down Menu");
                if (isChangeResolutionHighlighted) {
                    instructions.AddGraphic(LoadTexture("UserInterface/ControllerButtons/xboxControllerDPad"), " Decrease/Increase Resolution");

                }
                instructions.AddGraphic(LoadTexture(path + "A"), " Change Setting");
                instructions.AddGraphic(LoadTexture(path + "B"), " Discard Setting Changes");
            }
            Position = new Vector2(300, 300);
        }

        private Texture2D LoadTexture(string filename) {
            return content.Load<Texture2D>(filename);
        }

        /// <summary>
        /// A fresh SettingsData is filled from the live managers, including the volumes, which this
        /// screen does not change.
        /// </summary>
        private void SaveSettings() {
            var saveData = new SettingsData();
            saveData.Bulletins = bulletinManager.ShowBulletins;
            saveData.InputData.ControllerVibrates = inputLibrary.VibrateAllowed;
            saveData.InputData.PrimaryControlInput = inputLibrary.PrimaryInputDevice;
            saveData.MusicData.Muted = musicManager.Muted;
            saveData.MusicData.Volume = musicManager.Volume;
            saveData.SoundData.Muted = soundManager.Muted;
            saveData.SoundData.Volume = soundManager.Volume;
            saveData.ResolutionData.FullScreen = renderManager.FullScreen;
            saveData.ResolutionData.ResolutionHeight = renderManager.UserSetScreenHeight;
            saveData.ResolutionData.ResolutionWidth = renderManager.UserSetScreenWidth;
            // This screen does not change the achievements: the saved ones are written back.
            saveData.AchievementsData = settingsManager.DeserializeSettings().AchievementsData;
            settingsManager.SerializeSettings(saveData);
        }

        /// <summary>
        /// The saved settings are reloaded, and each value this screen can change is applied again.
        /// Volumes are not touched.
        /// </summary>
        private void ResetSettings() {
            SettingsData settings = settingsManager.DeserializeSettings();
            inputLibrary.PrimaryInputDevice = settings.InputData.PrimaryControlInput;
            inputLibrary.VibrateAllowed = settings.InputData.ControllerVibrates;
            soundManager.Muted = settings.SoundData.Muted;
            musicManager.Muted = settings.MusicData.Muted;
            bulletinManager.ShowBulletins = settings.Bulletins;
            renderManager.SetFullScreen(settings.ResolutionData.FullScreen);
            renderManager.SetDisplaySize(settings.ResolutionData.ResolutionWidth, settings.ResolutionData.ResolutionHeight);
        }

        #region Fields

        private readonly ContentManager content;
        private readonly SettingsManager settingsManager;
        private readonly StaticSprite splashScreen = new StaticSprite();
        private readonly MusicManager musicManager;
        private readonly BulletinManager bulletinManager;
        private readonly RenderManager renderManager;
        private readonly StaticText title;
        private readonly SpriteFont bodyFont;
        private readonly OptionsMenu optionsMenu;
        /// <summary>
        /// This field is not readonly because BuildInstructionsList replaces the list.
        /// </summary>
        private ListOfGraphicsAndText instructions;
        /// <summary>
        /// True when the highlighted command contained "Resolution:" at the last check in Update.
        /// It gates the Left and Right handling and the resolution hints.
        /// </summary>
        private bool isChangeResolutionHighlighted;

        #endregion
    }
}
