/*
 * Shows a list of saved games that the player can browse and delete, read either from PC files or
 * from an Xbox 360 storage container. On PC, TransitionIn fills the menu at once. On Xbox it
 * starts an asynchronous build through the shared static builder and sets
 * isWaitingForStorageDevice; Update then polls until the builder hands back a container and the
 * overviews. Update gives input to one thing per frame, in priority order: the Guide, the warning
 * screen, the PC delete box, then the screen itself. Deleting goes through a two-option screen on
 * PC and through a Guide message box on Xbox, whose pending result is checked each frame.
 */
using System;
using System.Collections.Generic;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using GameUtilities.XnaStorage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using TunnelLords.Persistence;
using TunnelLords.Menus;
using TunnelLordsData;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.ScreenTransitions;

namespace TunnelLords.Screens
{
    class PersistenceScreen : ScreenWithBorder, GameUtilities.UserInterface.ScreenTransitions.IMoveTransition
    {
        #region Static Fields

        /// <summary>
        /// Static, so every PersistenceScreen shares one builder, and each constructor call
        /// replaces it with a new one.
        /// </summary>
        private static BuildSavedGameMenu saveMenuBuilder;
        private bool isLayerDepthFlat = false;

        #endregion

        #region Fields

        /// <summary>
        /// The _menu
        /// </summary>
        protected readonly SaveGameMenu menu;

        private readonly ContentManager content;
        private readonly StaticText title;
        private readonly PersistenceSource persistenceSource;
        private readonly PersistenceType persistenceType;
        private readonly HorizontalRule horizontalRule;
        private readonly SpriteFont subTitleFont;
        private readonly SpriteFont bodyFont;
        private readonly Texture2D warningIcon;
        /// <summary>
        /// The open Xbox storage container for the current device. It is taken from the builder
        /// once the build completes and disposed whenever the screen transitions in again, or out
        /// on Xbox.
        /// </summary>
        protected StorageContainer container;
        /// <summary>
        /// While true, the menu is neither drawn nor fed saves, and Update keeps polling the
        /// builder.
        /// </summary>
        protected bool isWaitingForStorageDevice;
        private WarningScreen warningScreen;
        private ListOfGraphicsAndText instructions;
        /// <summary>
        /// Set when the PC delete box opens and cleared once that box is no longer active; while
        /// set, UpdateScreenAfterDeviceSelected ignores all other input.
        /// </summary>
        private bool pcDeleteMessageBoxActive = false;
        /// <summary>
        /// Pending Guide message box for an Xbox delete; non-null means a confirmation is
        /// outstanding and Update checks it each frame.
        /// </summary>
        private IAsyncResult xboxDeleteResult;
        private ScreenWithTwoOptions pcDeleteMessageBox;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PersistenceScreen"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="inputLibrary"></param>
        /// <param name="soundManager">The sound manager.</param>
        /// <param name="persistenceSource">The persistence source.</param>
        /// <param name="persistenceType">Type of the persistence.</param>
        /// <param name="titleFont">The title font.</param>
        /// <param name="bodyFont">The body font.</param>
        public PersistenceScreen(ContentManager content, InputLibrary inputLibrary,
            SoundManager soundManager, PersistenceSource persistenceSource, PersistenceType persistenceType,
            SpriteFont titleFont, SpriteFont bodyFont, string titleText, string gameWindowsWorkingDirectory)
            : base(content, inputLibrary,
                soundManager)
        {
            // Reassigning the static field here means the builder used by all instances is the one
            // created by the most recent constructor.
            saveMenuBuilder = new BuildSavedGameMenu(content, gameWindowsWorkingDirectory);

            // The subtitle font comes from content rather than from a parameter; the warning
            // screen and the delete box both use it.
            this.subTitleFont = content.Load<SpriteFont>("Fonts/SubTitle");
            this.bodyFont = bodyFont;
            this.content = content;
            this.persistenceType = persistenceType;
            this.persistenceSource = persistenceSource;

            this.warningIcon = this.LoadTexture("Icons/SmashedDrillshipIcon");

            this.menu = new SaveGameMenu(content, inputLibrary, soundManager,
                 bodyFont);

           

            this.menu.SetSelectorSprite(content.Load<Texture2D>("UserInterface/DrillshipPointer"));
            // A null cancel sound means the menu plays nothing on cancel; the screen plays its own
            // sounds instead.
            this.menu.SetCancelSound(null);
           
            Rectangle parentScreenSize = new Rectangle(0, 0, UIHelper.DesignScreenWidth,
              UIHelper.DesignScreenHeight);

            // Must run after subTitleFont, bodyFont and warningIcon are assigned, because the
            // warning screen is built from them.
            this.BuildWarningScreen(parentScreenSize);

            this.title = new StaticText(titleFont);
            this.title.Text = titleText;

            // Sizing comes before centering, so the CenterObject call below uses the final 839x600
            // outer size.
            this.ResizeScreen(839, 600, ResizeType.OuterSize);

            this.horizontalRule = new HorizontalRule(content);

            this.horizontalRule.Width = 600;

            

            // Must follow the title's creation, because BuildInstructionsList reads
            // title.LayerDepth and then reapplies Position, which lays out the title and rule.
            this.BuildInstructionsList(inputLibrary.PrimaryInputDevice);
            

            this.Position = UIHelper.CenterObject(parentScreenSize, this.ScreenRect);




            // Built last, once the fonts and icon exist; Update and Draw read pcDeleteMessageBox
            // without a null check, so it must exist before the first frame.
            this.BuildPCDeleteMessageBox();

            

            // Rebuilds the key and button hints whenever the primary input device changes, for
            // example from keyboard to controller.
            this.inputLibrary.PrimaryInputChanged += new Action<PrimaryInputChange>(BuildInstructionsList);

        }
        #endregion

        #region Public Methods


        /// <summary>
        /// Requires transition to be a MoveTransition, or the as-cast yields null. It records the
        /// current position as the on-screen position, then jumps straight to the transitioned-out
        /// state.
        /// </summary>
        public void ResetActiveScreenPosition()
        {
            
            (this.transition as GameUtilities.UserInterface.ScreenTransitions.MoveTransition).ActivePosition = this.Position;
            this.transition.ForceTransitionOut();
        }

        public bool WarningScreenActive { get { return this.warningScreen.IsActive; } }

        public int ScreenWidth { get { return this.ScreenRect.Width; } }
        /// <summary>
        /// Reports 20 pixels more than the screen rectangle's height.
        /// </summary>
        public int ScreenHeight { get { return this.ScreenRect.Height + 20; } }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the layer depth.
        /// </summary>
        /// <value>The layer depth.</value>
        public override float LayerDepth
        {
            set
            {

                // Once FlattenLayerDepth has run, every depth passed in is forced to 0, so all
                // children share one depth.
                if (this.isLayerDepthFlat)
                {
                    value = 0;
                }

                base.LayerDepth = value;

                this.title.LayerDepth = value;
                this.horizontalRule.LayerDepth = value;

                if (this.isLayerDepthFlat)
                {
                    this.menu.LayerDepth = 0;
                    this.instructions.LayerDepth = 0;
                    // The null check is needed because BuildInstructionsList sets LayerDepth from
                    // the constructor before the delete box is built.
                    if (this.pcDeleteMessageBox != null)
                    {
                        pcDeleteMessageBox.LayerDepth = 0;
                    }
                }
                else
                {

                    // Offsets place the menu and the instructions at slightly lower depths than
                    // the frame; for a value of 0.5, the menu gets 0.4 and the instructions 0.45.
                    this.menu.LayerDepth = value - 0.1f;
                    this.instructions.LayerDepth = value - 0.05f;
                }
            }
        }

        public override Vector2 Position
        {
            set
            {
                base.Position = value;

                this.title.Position = new Vector2(
                    UIHelper.CenterObject(this.ScreenRect, this.title.ScreenRect).X,
                    value.Y + 10);

                // The menu is anchored 400 pixels left of the right edge and 85 pixels below the
                // top; for a rectangle with Right 939 and Top 50, it sits at (539, 135).
                this.menu.Position = new Vector2(ScreenRect.Right - 400, ScreenRect.Top + 85);

                // The instructions sit at the bottom, 60 pixels above the bottom edge, so their
                // own height must be known first; this is why BuildInstructionsList reassigns
                // Position after filling the list.
                this.instructions.Position = new Vector2(value.X + 30,
                    this.ScreenRect.Bottom - this.instructions.ScreenRect.Height - 60);

                this.horizontalRule.Position = new Vector2(
                    UIHelper.CenterObject(this.ScreenRect, this.horizontalRule.ScreenRectangle).X,
                    value.Y + 57);



               
            }
        }

        #endregion



        #region Transitions
        /// <summary>
        /// Transitions the in.
        /// </summary>
        public override void TransitionIn()
        {
            base.TransitionIn();

            this.BuildInstructionsList(inputLibrary.PrimaryInputDevice);
            this.Position = UIHelper.CenterObject(new Rectangle(0, 0,
                 UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight),
                 this.ScreenRect);



            // Any earlier container is closed and dropped, and the Xbox path gets a new one from the
            // builder.
            if (this.container != null && !container.IsDisposed)
            {
                container.Dispose();
            }
            this.container = null;

            // The PC path reads the overviews synchronously, so the menu is usable in the same
            // frame.
            if (this.persistenceSource == PersistenceSource.PC)
            {
                string[] saveFileNames;
                DrillshipSaveOverview[] saves =
                    saveMenuBuilder.BuildOverviewsNoGuide(persistenceType, out saveFileNames);

                this.menu.AddSavedGames(saves, saveFileNames, persistenceType);
                this.isWaitingForStorageDevice = false;
            }
            else
            {
                // The Xbox path only starts the build; it may show the Guide device selector, and
                // UpdateBuildingMenuXbox completes it on later frames.
                saveMenuBuilder.BuildOverviewWithGuide(this.persistenceType);
                this.isWaitingForStorageDevice = true;
            }

        }

        /// <summary>
        /// Transitions the out.
        /// </summary>
        public override void TransitionOut()
        {
            base.TransitionOut();
            // Only the Xbox path holds a container, so only it is released on the way out.
            if (this.persistenceSource == PersistenceSource.Xbox360)
            {
                if (this.container != null && !container.IsDisposed)
                {
                    container.Dispose();
                    this.container = null;
                }
            }
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            if (this.persistenceSource == PersistenceSource.Xbox360)
            {
                // While the Guide is on screen on Xbox, the screen does nothing, so presses meant
                // for the Guide do not reach the menu.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
                {
                    return;
                }
            }

            // A visible warning takes all input until it hides; nothing else updates beneath it.
            if (this.warningScreen.IsHidden == false)
            {
                this.warningScreen.Update(gameTime);
                return;
            }

            // The PC delete box likewise takes all input while it is shown, and base.Update is
            // skipped.
            if (pcDeleteMessageBox.IsHidden == false)
            {
                this.handlePcDeleteMessageBox(gameTime);
                return;
            }

            base.Update(gameTime);

            // Polled after base.Update; CompleteXboxDeleteFileMessageBox does nothing until the
            // Guide reports completion.
            if (this.xboxDeleteResult != null)
            {
                this.CompleteXboxDeleteFileMessageBox();
            }



            if (this.isWaitingForStorageDevice)
            {
                // Keeps polling the builder until it finishes and the menu is filled.
                this.UpdateBuildingMenuXbox();
            }

            if (this.persistenceSource == PersistenceSource.Xbox360 &&
                this.isWaitingForStorageDevice == false)
            {
                // Only checked once a device is in use; a removed device restarts device
                // selection.
                this.CheckIfDeviceStillConnected();
            }

        }

        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);

            this.title.Draw(batch);
            this.horizontalRule.Draw(batch);

            this.instructions.Draw(batch);


            // The menu stays hidden until the saves are loaded. The dialogs come last, so they are
            // drawn after the rest of the screen.
            if (this.isWaitingForStorageDevice == false)
            {
                this.menu.Draw(batch);
            }

            if (this.pcDeleteMessageBox.IsHidden == false)
            {
                this.pcDeleteMessageBox.Draw(batch);
            }

            if (this.warningScreen.IsHidden == false)
            {
                this.warningScreen.Draw(batch);
            }

        }
        #endregion


        #region Protected Virtual Update Logic

        /// <summary>
        /// Reuses the one warning screen: its body text is replaced and it is shown; Update then
        /// gives it all input until it hides.
        /// </summary>
        protected void TransitionInWarningForSaveError()
        {
            this.warningScreen.ChangeBodyText(new string[] {
                    "There was an error saving data.",
                    "Please re-attempt save.",
                    "If using removable media, ensure it is seated properly."});

            this.warningScreen.TransitionIn();
        }

        protected void TransitionInWarningScreenForLoadError()
        {
            this.warningScreen.ChangeBodyText(new string[] {
                    "There was an error attempting to load data.",
                    "Please re-attempt loading the file",
                    "If using removable media, ensure it is seated properly",
                    "If this error persists, it is possible you data is corrupt."});

            this.warningScreen.TransitionIn();
        }

        /// <summary>
        /// Per-frame input for the list once a device is ready. It returns at the first handled
        /// command, so a single press triggers only one action, and the menu updates only when
        /// nothing else was pressed.
        /// </summary>
        protected virtual void UpdateScreenAfterDeviceSelected(GameTime gameTime)
        {
            if (!this.IsActive)
            {
                return;
            }

            // After the PC delete box opens, input stays blocked until that box stops being
            // active, so the press that closed it does not also act on the menu.
            if (this.pcDeleteMessageBoxActive)
            {
                if (!this.pcDeleteMessageBox.IsActive)
                {
                    this.pcDeleteMessageBoxActive = false;
                }

                return;
            }

            // Cancel leaves the screen before any other command is checked.
            if (this.inputLibrary.CheckForCommandPressed(InputCommands.Cancel))
            {
                this.transition.TransitionOut();
                return;
            }

            if (this.persistenceSource == PersistenceSource.PC)
            {
                // On PC, Remove opens the local confirmation screen; on Xbox it asks through the
                // Guide below.
                if (this.inputLibrary.CheckForCommandPressed(InputCommands.Remove))
                {
                    this.transitionInPcDeleteMessageBox();
                    return;
                }
            }
            else if (this.persistenceSource == PersistenceSource.Xbox360)
            {
                // Clears the chosen device and runs TransitionIn again, which disposes the
                // container and restarts the build.
                if (this.inputLibrary.CheckForCommandPressed(InputCommands.ChangeStorageDevice))
                {
                    this.SelectDifferentDevice();
                    return;
                }

                if (this.inputLibrary.CheckForCommandPressed(InputCommands.Remove))
                {
                    this.BuildXboxDeleteMessageBox();
                    return;
                }
            }



            // Reached only when no screen-level command was pressed this frame.
            this.menu.Update(gameTime);
            this.menu.UpdateInput();
        }


        private void transitionInPcDeleteMessageBox()
        {
            // Only slots that hold a save can be deleted; an empty slot plays the error sound and
            // opens nothing.
            if (this.menu.HighlightedItemContainsSavedGame)
            {
                this.soundManager.PlaySound("MenuSelect");
                // Clears the menu's selection before the box appears.
                this.menu.ClearSelectedItems();

                this.pcDeleteMessageBox.TransitionIn();

                this.pcDeleteMessageBoxActive = true;
            }
            else
            {
                this.soundManager.PlaySound("Error");
            }
        }

        protected void FlattenLayerDepth()
        {
            this.isLayerDepthFlat = true;
            this.LayerDepth = 0;
        }

        private void handlePcDeleteMessageBox(GameTime gameTime)
        {
            this.pcDeleteMessageBox.Update(gameTime);

            if (this.pcDeleteMessageBox.ActionConfirmed)
            {
                // The path comes from the menu's highlighted entry. A missing file gives the
                // cancel sound and leaves the menu as it is.
                string fileName = this.menu.GetHighlightedSaveFileName();
                if (File.Exists(fileName))
                {
                    this.soundManager.PlaySound("MenuSelect");
                    File.Delete(fileName);
                    // The entry is dropped from the menu only after the file is deleted, so the
                    // list matches the disk.
                    this.menu.RemoveHighlightedSaveInfo(fileName);
                }
                else
                {
                    this.soundManager.PlaySound("MenuCancel");
                }
            }
            else if (this.pcDeleteMessageBox.ActionCancelled)
            {
                this.soundManager.PlaySound("MenuCancel");
            }




        }

        /// <summary>
        /// Does nothing when there is no container, such as while the build is still running.
        /// </summary>
        private void CheckIfDeviceStillConnected()
        {
            if (this.container != null)
            {
                if (!this.container.StorageDevice.IsConnected)
                {
                    this.SelectDifferentDevice();
                }
            }
        }

        private void SelectDifferentDevice()
        {
            // The builder forgets its device, so the rebuild that TransitionIn starts asks for a
            // device again.
            saveMenuBuilder.ClearDevice();
            TransitionIn();
        }

        #endregion

        #region PC MessageBoxes

        private void BuildPCDeleteMessageBox()
        {
            Rectangle parentScreenSize = new Rectangle(0, 0,
              UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight);

            this.pcDeleteMessageBox = new ScreenWithTwoOptions(content, inputLibrary,
                 soundManager, "Delete Saved Game",
                parentScreenSize, subTitleFont, bodyFont, warningIcon);

            // Text and sounds are fixed here; ActionConfirmed and ActionCancelled are read in
            // handlePcDeleteMessageBox.
            this.pcDeleteMessageBox.ChangeBodyText(new string[] { "Are you sure you want to delete this saved game?" });
            this.pcDeleteMessageBox.ChangeMenuText("Delete", "Do Not Delete");

            this.pcDeleteMessageBox.ResizeScreen(620, 250,
               ResizeType.OuterSize);

            this.pcDeleteMessageBox.Position = UIHelper.CenterObject(parentScreenSize,
                this.pcDeleteMessageBox.ScreenRect);

            this.pcDeleteMessageBox.ChangeMenuSounds(null, null);

            // When flattening is already on, it is reapplied so the new box also ends up at depth
            // 0.
            if (this.isLayerDepthFlat)
            {
                this.FlattenLayerDepth();
            }

        }


        #endregion

        #region Xbox Logic

       

        private void BuildXboxDeleteMessageBox()
        {
            // Read now and passed as the async state, so the same file is deleted even if the
            // highlight moves while the Guide is open.
            string fileName = this.menu.GetHighlightedSaveFileName();

            string[] options = new string[]{
                "Yes",
                "No"};
            try
            {
                // Button 1, "No", has the focus by default; only index 0, "Yes", leads to a
                // delete.
                this.xboxDeleteResult = Microsoft.Xna.Framework.GamerServices.Guide.BeginShowMessageBox(
                    "Delete Saved Game",
                    "Are you sure you want to delete this saved game?",
                   options, 1, MessageBoxIcon.Warning,
                   null,
                   fileName);
            }
            catch
            {
                // If the Guide cannot show the box, nothing is left pending and the delete is
                // dropped.
                this.xboxDeleteResult = null;
            }
        }

        private void CompleteXboxDeleteFileMessageBox()
        {
            // Until the Guide finishes, the result stays pending and this returns with no effect.
            if (this.xboxDeleteResult.IsCompleted)
            {
                int? result = Microsoft.Xna.Framework.GamerServices.Guide.EndShowMessageBox(this.xboxDeleteResult);
                // A null result, with the box dismissed, or 1 ("No") deletes nothing.
                if (result == 0)
                {
                    string fileName = this.xboxDeleteResult.AsyncState as string;
                    // Deletes through the open container and removes the entry only if the file
                    // still exists there.
                    if (this.container.FileExists(fileName))
                    {
                        this.container.DeleteFile(fileName);
                        this.menu.RemoveHighlightedSaveInfo(fileName);
                    }
                }

                // Cleared in every completed case, so Update stops polling.
                this.xboxDeleteResult = null;
            }
        }

        private void UpdateBuildingMenuXbox()
        {
            // Advances the asynchronous build; IsComplete turns true once it has either a
            // container or nothing.
            saveMenuBuilder.Update();

            if (saveMenuBuilder.IsComplete)
            {
                DrillshipSaveOverview[] saves; string[] saveFileNames;

                this.container = saveMenuBuilder.GetAndClearContainer(
                    out saves, out saveFileNames);

                // No container means no device was obtained, so the screen leaves instead of
                // showing an empty list.
                if (this.container == null)
                {
                    this.transition.TransitionOut();
                    return;
                }

                // Filling the menu and clearing the wait flag together make the menu visible and
                // start the device-connection checks.
                this.menu.AddSavedGames(saves, saveFileNames, this.persistenceType);
                this.isWaitingForStorageDevice = false;
            }
        }

        #endregion

        #region Build Instructions List

       

        private void BuildInstructionsList(PrimaryInputChange primaryInputChange)
        {
              // Event handler form; it forwards the new device to the overload below.
              this.BuildInstructionsList(primaryInputChange.NewPrimaryInputDevice);
        }
        private void BuildInstructionsList(InputDevice newPrimaryInputDevice  )
        {
            // A new list replaces the old one, so it needs its depth and position set again below.
            this.instructions = new ListOfGraphicsAndText(this.bodyFont);
            // Reapplies the title's depth through the LayerDepth setter, which also gives the new
            // list its offset depth.
            this.LayerDepth = this.title.LayerDepth;

            // Keyboard gets key images; any other device gets the Xbox controller button images.
            if (newPrimaryInputDevice == InputDevice.Keyboard)
            {
                string folderLocation
                    = "UserInterface/KeyboardKeys/";
                
                this.instructions.AddGraphic(LoadTexture(folderLocation + "CTRLKey"),
                    " Select Save Slot");

                this.instructions.AddGraphic(LoadTexture(folderLocation + "XKey"),
                    " Delete Save Slot");

                this.instructions.AddGraphic(LoadTexture(folderLocation + "ESCKey"),
                    " Cancel");
            }
            else
            {
                string folderLocation
                    = "UserInterface/ControllerButtons/xboxControllerButton";

                this.instructions.AddGraphic(LoadTexture(folderLocation + "A"),
                    " Select Save Slot");

                this.instructions.AddGraphic(LoadTexture(folderLocation + "X"),
                    " Delete Save Slot");

                this.instructions.AddGraphic(LoadTexture(folderLocation + "B"),
                    " Cancel");
            }

            // Running the Position setter again re-lays out the children, placing the new list
            // from its measured height.
            this.Position = this.Position;

        }
        #endregion

        #region Load Texture
        /// <summary>
        /// Loads the texture.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns></returns>
        private Texture2D LoadTexture(string filename)
        {
            return this.content.Load<Texture2D>(filename);
        }


        #endregion

        #region Build Warning screen
        private void BuildWarningScreen(Rectangle parentScreenSize)
        {
            string screenTitle = "Storage Error";

            string[] body = new string[]{
                "There was an error accessing selected storage device.",
                "Your data was not properly processed.",
                "Please try again."};

            body[0] = "There was an error accessing the saved game files.";
            screenTitle = "Save/Load Error";

            this.warningScreen = new WarningScreen(content, inputLibrary, soundManager,
                screenTitle, parentScreenSize, subTitleFont, bodyFont,
                warningIcon);

            this.warningScreen.ChangeBodyText(body);

            // Sized first and then centered, so the centering uses the final 720x300 size.
            this.warningScreen.ResizeScreen(720, 300, ResizeType.OuterSize);

            this.warningScreen.Position = UIHelper.CenterObject(parentScreenSize, this.warningScreen.ScreenRect);
        }
        #endregion

    }
}
