using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities;
using GameUtilities.Input;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using GameUtilities.Sound;
using System.IO;
using TunnelLordsData;
using GameUtilities.XnaStorage;

namespace TunnelLords.Menus
{
    /// <summary>
    /// MenuItems that display saved games as a vertical menu.
    /// </summary>
    internal class SaveGameMenu : Menu1DColumn
    {
        #region Field Region

        readonly ContentManager content;
        readonly SpriteFont bodyFont;

        PersistenceType persistenceType;

        #endregion

        #region Initialization Methods

        public SaveGameMenu(ContentManager content, InputLibrary inputLibrary,
            SoundManager soundManager, SpriteFont bodyFont) : 
            base(content, inputLibrary, soundManager)
        {
            this.content = content;
            this.bodyFont = bodyFont;
        }

        public override void TransitionIn()
        {
            base.TransitionIn();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the file associated with the currently selected MenuItem.
        /// </summary>
        /// <returns>The file name.</returns>
        public string GetSaveFileName()
        {
            SaveGameMenuItem selectedItem = GetSelectedItem() as SaveGameMenuItem;
            // This throws if the selected item is not a SaveGameMenuItem or nothing is selected.
            return selectedItem.FileName;
        }

        public string GetHighlightedSaveFileName()
        {
            SaveGameMenuItem item = GetHighlightedItem as SaveGameMenuItem;
            return item.FileName;
        }

        public bool HighlightedItemContainsSavedGame
        {
            get
            {
                SaveGameMenuItem item = GetHighlightedItem as SaveGameMenuItem;
                // An item counts as holding a save only while its file exists on disk.
                return File.Exists(item.FileName);
            }
        }

        public void RemoveHighlightedSaveInfo(string fileName)
        {
            SaveGameMenuItem item = GetHighlightedItem as SaveGameMenuItem;
            // The item keeps its slot but shows a blank overview after its save is removed.
            InitializeMenuItem(
                fileName, item, DrillshipSaveOverview.CreateBlankOverview());
            // A blank slot is only selectable when saving, matching AddSaveGame.
            item.IsActive = persistenceType == PersistenceType.Saving;
        }

        /// <summary>
        /// Adds an array of SaveGames.
        /// </summary>
        /// <param name="overviews">The overviews to display.</param>
        /// <param name="fileNames">The file name for each item.</param>
        /// <param name="persistenceType">Loading or Saving,
        /// which controls whether a blank item is active or not.</param>
        public void AddSavedGames(
            DrillshipSaveOverview[] overviews, string[] fileNames,
            PersistenceType persistenceType)
        {
            this.persistenceType = persistenceType;
            // Old items are cleared, so repeated calls never duplicate slots.
            ClearItems();

            // fileNames must be at least as long as overviews, or indexing throws.
            for (int i = 0; i < overviews.Length; i++)
            {
                AddSaveGame(fileNames[i], overviews[i]);
            }
        }

        private void AddSaveGame(string fileName,
            DrillshipSaveOverview overview)
        {
            SaveGameMenuItem menuItem = new SaveGameMenuItem(
                content, bodyFont);
            menuItem.IsActive = true;
            // A null overview means an empty slot, shown with blank data.
            if (overview == null)
            {
                overview = DrillshipSaveOverview.CreateBlankOverview();
                // Stupid Xbox won't let you save over an existing file, so
                // prevent the user from choosing a blank item.
                if (persistenceType == PersistenceType.Loading)
                {
                    menuItem.IsActive = false;
                }
            }

            InitializeMenuItem(fileName, menuItem, overview);
            Add(menuItem);
        }

        private void InitializeMenuItem(string fileName,
            SaveGameMenuItem menuItem,
            DrillshipSaveOverview overview)
        {
            menuItem.Initialize(fileName, overview.MinerName,
                overview.MaxDepth, overview.Money, overview.SaveDate);
            // Items copy the menu's current layer depth. A later change to the menu depth is not
            // pushed to them.
            menuItem.LayerDepth = LayerDepth;
        }

        #endregion
    }
}
