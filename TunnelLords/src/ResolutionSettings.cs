/*
 * Converts a requested window size into the client size the game draws into and the scale matrices
 * for the main menu and the map, measured against the design size given to the constructor.
 * SetNewResolution recomputes all of these in one pass and the constructor runs it once, so the
 * properties are valid as soon as the object exists.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GameUtilities;

namespace TunnelLords
{
    public class ResolutionSettings
    {
        public float MapPixelScale { get; private set; }
        public int DefaultClientWidth { get; private set; }
        public int DefaultClientHeight { get; private set; }
        public float DefaultAspectRatio { get; private set; }
        public int ClientWidth { get; private set; }
        public int ClientHeight { get; private set; }
        public float AspectRatio { get; private set; }
        public int WindowWidth { get; private set; }
        public int WindowHeight { get; private set; }
        public Matrix MapSpriteScaleMatrix { get; private set; }
        public Matrix MainMenuSpriteScaleMatrix { get; private set; }
        public Matrix MainMenuScaleMatrix { get; private set; }

        private readonly GameWindow gameWindow;
        private readonly bool resizeClientAreaOnly;
        private readonly GraphicsAdapterHelper graphicsAdapterHelper = new GraphicsAdapterHelper();

        [DllImport("user32", EntryPoint="GetWindowRect")]
        private static extern int GetWindowRect(System.IntPtr handle, ref Rectangle rc);
	
        /// <summary>
        /// The default width and height are the design size all scales are measured against;
        /// WindowWidth and WindowHeight start there until SetNewResolution replaces them.
        /// </summary>
        public ResolutionSettings(int defaultWindowWidth, int defaultWindowHeight, bool fullScreen, GameWindow gameWindow, bool resizeClientAreaOnly)
        {
            this.resizeClientAreaOnly = resizeClientAreaOnly;
            WindowWidth = defaultWindowWidth;
            WindowHeight = defaultWindowHeight;
            this.gameWindow = gameWindow;
            DefaultClientWidth = defaultWindowWidth;
            DefaultClientHeight = defaultWindowHeight;
            DefaultAspectRatio = FindAspectRatio(defaultWindowWidth, defaultWindowHeight);
            SetNewResolution(defaultWindowWidth, defaultWindowHeight, fullScreen);
        }

        public void SetNewResolution(int windowWidth, int windowHeight, bool fullScreen)
        {
            WindowWidth = windowWidth;
            WindowHeight = windowHeight;
            SetClientSize(windowWidth, windowHeight, fullScreen);
            AspectRatio = FindAspectRatio(ClientWidth, ClientHeight);
            // The main menu keeps its design aspect ratio, scaled by width or height as the helper
            // chooses and shifted by the returned offset in MainMenuScaleMatrix; the map always
            // scales by width, so only its visible height changes with aspect ratio.
            var scaleDirection = graphicsAdapterHelper.FindScaleDirection(ScaleType.Clipping, DefaultAspectRatio, AspectRatio);
            var MainMenuPixelScale = FindPixelScale(scaleDirection);
            var center = graphicsAdapterHelper.FindScreenOffset(scaleDirection, MainMenuPixelScale, ClientWidth, ClientHeight, DefaultClientWidth, DefaultClientHeight);
            MainMenuSpriteScaleMatrix = Matrix.CreateScale(MainMenuPixelScale,MainMenuPixelScale, 1f);
            var mainMenuScaleMatrix = MainMenuSpriteScaleMatrix;
            mainMenuScaleMatrix.Translation = (new Vector3(center, 0f));
            MainMenuScaleMatrix = mainMenuScaleMatrix;
            MapPixelScale = FindPixelScale(ScaleDirection.ScaleByWidth);
            MapSpriteScaleMatrix = Matrix.CreateScale(MapPixelScale, MapPixelScale, 1f);
        }

        private float FindAspectRatio(int width, int height)
        {
            // Float division, so a height of zero yields infinity rather than an exception.
            return (float)width / height;
        }

        /// <summary>
        /// Ratio of client to design size along the chosen axis: a 1920 by 1200 client against a
        /// 1280 by 720 design gives 1.5 by width or about 1.67 by height.
        /// </summary>
        private float FindPixelScale(ScaleDirection scaleDirection)
        {
            var pixelScale = (float)ClientWidth / DefaultClientWidth;
            if (scaleDirection == ScaleDirection.ScaleByHeight)
                pixelScale = (float)ClientHeight / DefaultClientHeight;
            return pixelScale;
        }

        private void SetClientSize(int windowWidth, int windowHeight, bool fullScreen)
        {
            // In full screen, or when the caller already passes client dimensions, the size is
            // used as given.
            if (fullScreen || resizeClientAreaOnly)
            {
                ClientWidth = windowWidth;
                ClientHeight = windowHeight;
                return;
            }

            var clientArea = GetClientAreaForWindow(windowWidth, windowHeight);
            ClientWidth = clientArea.X;
            ClientHeight = clientArea.Y;
        }

        /// <summary>
        /// Subtracts the frame border on both sides and the title bar: a 1296 by 759 window with
        /// 8-pixel borders and a 23-pixel caption leaves 1280 by 720.
        /// </summary>
        public Point GetClientAreaForWindow(int windowWidth, int windowHeight)
        {
            var borderSize = SystemInformation.FrameBorderSize;
            var titleBarSize = SystemInformation.CaptionHeight;
            return new Point
            (
                windowWidth - (borderSize.Width * 2), // left & right border
                windowHeight - (borderSize.Height * 2) - titleBarSize // top & bottom border, title bar
            );
        }
    }
}
