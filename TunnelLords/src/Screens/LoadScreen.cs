/*
 * Load-game screen built on PersistenceScreen that draws a splash image on top of the base screen.
 * Once the base screen is no longer waiting for a storage device, it watches the save menu for a
 * selection. A selected file is loaded through GameLoader with compression on, using the storage
 * container for the Xbox 360 source and the file name alone otherwise, and the result goes into
 * LoadedGame. A load that throws brings up the base class's warning screen, and the screen
 * transitions out only when no warning screen is active.
 */
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Gauges;
using GameUtilities.XnaStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Persistence;
using TunnelLordsData;

namespace TunnelLords.Screens
{
    class LoadScreen : PersistenceScreen
    {
        #region Fields        
        readonly GameLoader gameLoader;
        readonly StaticSprite splashScreen = new StaticSprite();
        readonly PersistenceSource persistenceSource;
        #endregion

        #region Constructor
        public LoadScreen(ContentManager content,
                          GameUtilities.Input.InputLibrary inputLibrary,
                          GameUtilities.Sound.SoundManager soundManager,
                          PersistenceSource persistenceSource,
                          SpriteFont titleFont,
                          SpriteFont bodyFont,
                          string gameWindowsWorkingDirectory) :
            base(content, inputLibrary, soundManager, persistenceSource, PersistenceType.Loading, titleFont, bodyFont, "Load Game", gameWindowsWorkingDirectory)
        {
            gameLoader = new GameLoader(content);
            gameLoader.FilesCompressed = true;
            this.persistenceSource = persistenceSource;
            splashScreen.Initialize(content.Load<Texture2D>("SplashScreen"));
            splashScreen.LayerDepth = 0.4f;

            // Both gradient ends get alpha 250 and keep their colour channels; Color is a struct,
            // so each is copied, edited and written back, and RebuildGradient then applies the
            // change.
            Color startColor = BackgroundGradientColorStart;
            startColor.A = 250;
            BackgroundGradientColorStart = startColor;
            Color endColor = BackgroundGradientColorEnd;
            endColor.A = startColor.A;
            BackgroundGradientColorEnd = endColor;
            RebuildGradient();
        }
        #endregion        

        #region Properties
        /// <summary>
        /// Set only when gameLoader.Load returns; a load that throws leaves the earlier value in
        /// place.
        /// </summary>
        public DrillshipGameSaveData LoadedGame { get; set; }
        #endregion
                   
        #region Update
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Selection handling is skipped while the inherited isWaitingForStorageDevice flag is
            // set.
            if (!isWaitingForStorageDevice)
                UpdateScreenAfterDeviceSelected(gameTime);
        }
        #endregion
        
        #region Draw
        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
            splashScreen.Draw(batch);
        }
        #endregion

        #region Screen After Storage Selected
        /// <summary>
        /// Call after device selected for screen behavior.
        /// </summary>
        protected override void UpdateScreenAfterDeviceSelected(GameTime gameTime)
        {
            base.UpdateScreenAfterDeviceSelected(gameTime);            
            // Loading is attempted only on an update where the menu reports a selection.
            if (menu.IsSomethingSelected)
                HandleLoadSelection();
        }
        #endregion

        #region Load Menu Selction
        void HandleLoadSelection()
        {            
            string fileName = menu.GetSaveFileName();

            try
            {
                // On the Xbox the load goes through the chosen storage container; other sources use
                // the overload that takes only the file name.
                if (persistenceSource == PersistenceSource.Xbox360)
                    LoadedGame = gameLoader.Load(fileName, container);
                else
                    LoadedGame = gameLoader.Load(fileName);
            }
            catch (System.IndexOutOfRangeException)
            {
                // Both handlers do the same thing, so any exception from the load ends in the
                // load-error warning.
                TransitionInWarningScreenForLoadError();
            }
            catch (System.Exception)
            {
                TransitionInWarningScreenForLoadError();
            }

            // Cleared after both success and failure, so the same selection is not handled again
            // on the next update.
            menu.ClearSelectedItems();

            // If no load error, signal that screen can be transitioned away. Otherwise, 
            // warning screen will be transitioned in and wait until user acknowledges.
            if (!WarningScreenActive)
                TransitionOut();
        }
        #endregion
    }
}
