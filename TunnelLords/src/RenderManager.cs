/*
 * Draws each frame and keeps the back buffer, projection and scale matrices in step with the
 * chosen window size and full-screen mode. ResolutionSettings computes the client size and
 * matrices, SetDisplaySize applies them to the device, and Render picks which layers to draw for
 * the current GameState. The map and screen controllers arrive after construction through AddMap
 * and AddScreenControllers and must be set before Render uses them. The HUD background writes a
 * stencil mask that keeps in-game screens from drawing over it.
 */
using GameUtilities;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Input;
using TunnelLords.Map;
using TunnelLordsData;

namespace TunnelLords
{
    class RenderManager
    {
        public bool FullScreen { get; private set; }

        private readonly GraphicsAdapterHelper graphicsAdapterHelper = new GraphicsAdapterHelper();
        private readonly GraphicsDeviceManager graphicsDeviceManager;
        private SpriteBatch spriteBatch;
        private MineMap map;
        private ScreenController inGameScreenController;
        private MainMenuController mainMenuController;

        private ResolutionSettings resolutionSettings;

        /// <summary>
        /// Map view in unscaled pixels: design width by client height divided by the map scale,
        /// rounded up so a partial last row is covered. A design width of 640 in a 1280 by 1000
        /// client gives scale 2 and a 640 by 500 rectangle.
        /// </summary>
        public Rectangle MapScreenRectangle
        {
            get
            {
                var width = resolutionSettings.DefaultClientWidth;
                int height = (int)Math.Ceiling(resolutionSettings.ClientHeight / resolutionSettings.MapPixelScale);
                return new Rectangle(0,0, width, height);
            }
        }

        public int UserSetScreenWidth
        {
            get { return resolutionSettings.WindowWidth; }
        }

        public int UserSetScreenHeight
        {
            get { return resolutionSettings.WindowHeight; }
        }

        private AlphaTestEffect alphaTestEffect;
        private DepthStencilState hudStencil;
        private DepthStencilState inGameScreenStencil;

        public RenderManager(GraphicsDeviceManager graphicsDeviceManager, GameWindow gameWindow, ResolutionData resolutionData, bool resizeClientAreaOnly)
        {
            this.graphicsDeviceManager = graphicsDeviceManager;
            // A stencil buffer is needed for the HUD and in-game screen masks below.
            graphicsDeviceManager.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;
            resolutionSettings = new ResolutionSettings(
                UIHelper.DesignScreenWidth,
                UIHelper.DesignScreenHeight,
                resolutionData.FullScreen,
                gameWindow,
                resizeClientAreaOnly);
            // Must come after resolutionSettings is created, because SetFullScreen reads its
            // window size and applies it through SetDisplaySize.
            SetFullScreen(resolutionData.FullScreen);
            // Writes stencil value 1 for every drawn pixel whatever the buffer held; depth testing
            // is off so only the stencil matters.
            hudStencil = new DepthStencilState
            {
                StencilEnable = true,
                StencilFunction = CompareFunction.Always,
                StencilPass = StencilOperation.Replace,
                ReferenceStencil = 1,
                DepthBufferEnable = false,
            };
            // Passes a pixel only where the stencil is not 1 and leaves the buffer unchanged, so
            // in-game screens skip the area the HUD background marked.
            inGameScreenStencil = new DepthStencilState
            {
                StencilEnable = true,
                StencilFunction = CompareFunction.NotEqual,
                StencilPass = StencilOperation.Keep,
                ReferenceStencil = 1,
                DepthBufferEnable = false,
            };
        }

        public void SetDisplaySize(int windowWidth, int windowHeight)
        {
            // The back buffer takes the client size, which for a bordered window is smaller than
            // the window size requested.
            resolutionSettings.SetNewResolution(windowWidth, windowHeight, FullScreen);
            graphicsDeviceManager.PreferredBackBufferWidth = resolutionSettings.ClientWidth;
            graphicsDeviceManager.PreferredBackBufferHeight = resolutionSettings.ClientHeight;
            graphicsDeviceManager.ApplyChanges();

            // Pixel-space projection with the origin at the top left and y growing downward,
            // matching SpriteBatch coordinates.
            var projection = Matrix.CreateOrthographicOffCenter(
                0, resolutionSettings.ClientWidth,
                resolutionSettings.ClientHeight, 0,
                0, 1);
            // The effect is rebuilt for each new size, so the old one is disposed first to release
            // its device resources.
            if (alphaTestEffect != null)
            {
                alphaTestEffect.Dispose();
            }
            alphaTestEffect = new AlphaTestEffect(graphicsDeviceManager.GraphicsDevice);
            alphaTestEffect.Projection = projection;
            alphaTestEffect.View = resolutionSettings.MapSpriteScaleMatrix;

            // The map may not be attached yet, as when this runs from the constructor.
            if (map != null)
            {
                map.ChangeScreenRect(MapScreenRectangle);
            }
        }

        public void SetFullScreen(bool fullScreen)
        {
            FullScreen = fullScreen;
            // Toggled only on a real change, because ToggleFullScreen flips the current mode
            // rather than setting it.
            if (graphicsDeviceManager.IsFullScreen != fullScreen)
                graphicsDeviceManager.ToggleFullScreen();
            SetDisplaySize(resolutionSettings.WindowWidth, resolutionSettings.WindowHeight);
        }

        public void DetectAndSetNativeResolution()
        {
            SetDisplaySize(
                GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width,
                GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height
                );
        }

        public void InitializeLoadContent(int userSetScreenWidth, int userSetScreenHeight)
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            var graphicsDevice = graphicsDeviceManager.GraphicsDevice;
            spriteBatch = new SpriteBatch(graphicsDevice);
            graphicsDevice.PresentationParameters.RenderTargetUsage = RenderTargetUsage.PreserveContents;
            SetDisplaySize(userSetScreenWidth, userSetScreenHeight);
        }

        public void AddScreenControllers(MainMenuController mainMenuController, ScreenController inGameScreenController )
        {
            this.mainMenuController = mainMenuController;
            this.inGameScreenController = inGameScreenController;
        }

        public void AddMap(MineMap map)
        {
            this.map = map;
        }

        /// <summary>
        /// Clears to black, then draws either the main menu alone or the map, HUD, open in-game
        /// screen and disconnect screen in that order; until the map reports loaded only the black
        /// clear shows.
        /// </summary>
        public void Render(GameState gameState)
        {
            graphicsDeviceManager.GraphicsDevice.Clear(Color.Black);
            var sortMode = SpriteSortMode.BackToFront;
            var blendState = BlendState.NonPremultiplied;

            if(gameState == GameState.MainMenu)
            {
                RenderMainMenu(sortMode, blendState);
                return;
            }
            // we are not in the demo loop
            // so the map should be loaded
            if (!map.IsMapLoaded)
                return;
            RenderMap(sortMode, blendState);
            RenderHud(sortMode, blendState);
            if (gameState == GameState.InGameScreen)
                RenderInGameScreen(blendState);

            // we want to render the disconnect screen and map
            // before the main menu is visible,
            // to ensure the use can see the state while disconnected
            if (gameState != GameState.MainMenu && !mainMenuController.ActiveControllerConnected)
                RenderControllerDisconnectScreenWhenNotInMainMenu(sortMode, blendState);
        }

        private void RenderMainMenu(SpriteSortMode sortMode, BlendState blendState)
        {
            spriteBatch.Begin(sortMode, blendState, null, null, null, null, resolutionSettings.MainMenuScaleMatrix);
            mainMenuController.Draw(spriteBatch);
            spriteBatch.End();
        }

        private void RenderMap(SpriteSortMode sortMode, BlendState blendState)
        {
            spriteBatch.Begin(sortMode, blendState, null, null, null, null, resolutionSettings.MapSpriteScaleMatrix);
            map.Draw(spriteBatch);
            spriteBatch.End();
        }

        private void RenderHud(SpriteSortMode sortMode, BlendState blendState)
        {
            // render hud background
            spriteBatch.Begin(SpriteSortMode.Deferred, blendState, null, hudStencil,
                                  null, alphaTestEffect, resolutionSettings.MapSpriteScaleMatrix);
            map.DrawHudBackground(spriteBatch);
            spriteBatch.End();

            // render hud
            spriteBatch.Begin(sortMode, blendState, null, null, null, null, resolutionSettings.MapSpriteScaleMatrix);
            map.DrawHud(spriteBatch);
            spriteBatch.End();
        }

        private void RenderInGameScreen(BlendState blendState)
        {
            // Uses the HUD stencil mask and the same alpha test, so only visible texels of the
            // screen are drawn and none over the HUD background.
            spriteBatch.Begin(SpriteSortMode.Deferred, blendState, null, inGameScreenStencil, null, alphaTestEffect, resolutionSettings.MapSpriteScaleMatrix);
            inGameScreenController.Draw(spriteBatch);
            spriteBatch.End();
        }

        private void RenderControllerDisconnectScreenWhenNotInMainMenu(SpriteSortMode sortMode, BlendState blendState)
        {
            // Draws the main menu controller with the map scale matrix, not the centred matrix
            // used by RenderMainMenu.
            spriteBatch.Begin(sortMode, blendState, null, null, null, null, resolutionSettings.MapSpriteScaleMatrix);
            mainMenuController.Draw(spriteBatch);
            spriteBatch.End();
        }
    }
}
