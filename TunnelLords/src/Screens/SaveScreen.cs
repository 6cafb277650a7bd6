/*
 * Saves the game state handed in by SetSaveData into the slot the player picks, then closes. The
 * base PersistenceScreen, set up for saving, supplies the storage device step and the slot menu.
 * This class writes the file, passing the storage container on Xbox 360, and refreshes the chosen
 * slot's details. The base update waits 0.2 seconds after each opening, and the screen slides in
 * moving downward. SetSaveData must be called before a slot is chosen, because the save writes the
 * stored state.
 */
using GameUtilities;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.ScreenTransitions;
using GameUtilities.XnaStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Menus;
using TunnelLords.Persistence;
using TunnelLordsData;

namespace TunnelLords.Screens {
    class SaveScreen : PersistenceScreen, IMoveTransition {
        public SaveScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
                          PersistenceSource persistenceSource, SpriteFont titleFont, SpriteFont bodyFont, 
                          string gameWindowsWorkingDirectory)
            : base(content,inputLibrary,soundManager, persistenceSource, PersistenceType.Saving, titleFont, bodyFont, 
                   "Save Game", gameWindowsWorkingDirectory) {
            gameSaver.CompressFileOnWindows = true;
            this.persistenceSource = persistenceSource;
            // The transition is set up from the screen's size and position as they are at
            // construction.
            MoveTransition thisTransistion = new MoveTransition();
            thisTransistion.Initialize(this, MoveTransition.TransitionDirection.Down, 
                                   ScreenRect.Width, ScreenRect.Height, Position);
            transition = thisTransistion;
            transitionInTimer.WaitTime = .2f;
            FlattenLayerDepth();
        }

        public override void TransitionIn() {
            // Restarting the timer makes each opening wait again before base.Update runs.
            transitionInTimer.Reset();
            base.TransitionIn();
        }
        
        /// <summary>
        /// Slot selections are checked as soon as a storage device is available, without waiting
        /// for the timer. Only base.Update is held back until the timer has elapsed.
        /// </summary>
        public override void Update(GameTime gameTime) {
            if (!isWaitingForStorageDevice) {
                UpdateScreenAfterDeviceSelected(gameTime);
            }

            transitionInTimer.Update(gameTime);

            if (transitionInTimer.IsComplete) {
                base.Update(gameTime);                
            }
        }

        public void SetSaveData(DrillshipGameSaveData gameSaveState) {
            saveState = gameSaveState;
        }

        protected override void UpdateScreenAfterDeviceSelected(GameTime gameTime) {
            base.UpdateScreenAfterDeviceSelected(gameTime);
            // The save runs on the update in which the base menu reports a selection.
            if (menu.IsSomethingSelected) {
                handleSaveSelection();
            }
        }

        /// <summary>
        /// Any exception while saving or refreshing the slot shows the save-error warning instead.
        /// In both cases the selection is cleared and the screen closes.
        /// </summary>
        private void handleSaveSelection() {
            // Get The File Name Before The Menu Stops Selection
            string saveFilename = menu.GetSaveFileName();
            try {
                if (persistenceSource == PersistenceSource.Xbox360) {
                    // Save To The File
                    gameSaver.Save(menu.SelectedItemIndex, saveState, saveFilename, container);
                }
                else {
                    gameSaver.Save(menu.SelectedItemIndex, saveState, saveFilename);
                }
                // Update The Save On Screen
                SaveGameMenuItem selectedItem = menu.GetSelectedItem() as SaveGameMenuItem;
                selectedItem.Initialize(selectedItem.FileName, saveState.MiningSaveOverview.MinerName,
                                        saveState.DrillshipData.MaxDepth, saveState.DrillshipData.Money,
                                        saveState.MiningSaveOverview.SaveDate);
            }
            catch {
                TransitionInWarningForSaveError();
            }
            menu.ClearSelectedItems();
            TransitionOut();
        }

        #region Fields

        private readonly PersistenceSource persistenceSource;
        private readonly GameSaver gameSaver = new GameSaver();
        private DrillshipGameSaveData saveState;
        private readonly Timer transitionInTimer = new Timer();

        #endregion
    }
}
