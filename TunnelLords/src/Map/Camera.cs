/*
 * Keeps the viewport's top-left position in map pixels and converts between tile coordinates, map
 * pixels and screen positions. The constructor stores the tile and map sizes and then calls
 * SetScreenRectangle, which works out how far the camera may scroll and how far a map smaller than
 * the screen is shifted to sit centred. SetCameraCenter and the TopLeftPositionInPixels setter
 * move the view and clamp it to those limits. PositionOfTileOnScreen and ScreenRectangleInTiles
 * then tell drawing code where each tile lands and which tiles are in view.
 */
using Microsoft.Xna.Framework;

namespace TunnelLords.Map
{
    internal class Camera
    {
        private readonly int tileWidth;
        private readonly int tileHeight;
        private readonly int mapWidthInTiles;
        private readonly int mapHeightInTiles;
        /// <summary>
        /// X and Y hold the camera's top-left in map pixels, and Width and Height hold the viewport
        /// size.
        /// </summary>
        private Rectangle screenRectangle;
        /// <summary>
        /// Upper clamp limits for the camera's top-left, set by ResetMaxPosition. They are 0 on an
        /// axis where the screen is larger than the map.
        /// </summary>
        private int maxCameraX;
        private int maxCameraY;
        private int screenTileWidth;
        private int screenTileHeight;
        private int xPixelOffset;
        private int yPixelOffset;

        /// <summary>
        /// The tile and map sizes must be stored before SetScreenRectangle runs, because it reads
        /// them to compute the clamp limits and centring offsets.
        /// </summary>
        public Camera(Rectangle screenRectangle, int mapWidthInTiles, int mapHeightInTiles, int tileWidth, int tileHeight)
        {
            this.tileWidth = tileWidth;
            this.tileHeight = tileHeight;
            this.mapWidthInTiles = mapWidthInTiles;
            this.mapHeightInTiles = mapHeightInTiles;
            SetScreenRectangle(screenRectangle);
        }

        /// <summary>
        /// Row-major index into the tile array. For example, point (3,2) on a map 40 tiles wide
        /// gives 3 + 2*40 = 83. There is no bounds check, so points off the map give indexes
        /// outside the array.
        /// </summary>
        public int FindIndex(Point point)
        {
            return (point.X + (point.Y * mapWidthInTiles));
        }

        /// <summary>
        /// Example with 32x32 tiles, the camera top-left at (64,32) and no offset: tile (5,3) is at
        /// map pixel (160,96), which gives screen position (96,64).
        /// </summary>
        public Vector2 PositionOfTileOnScreen(Point point)
        {
            // Adding MapOffset centres a map smaller than the screen.
            return new Vector2(point.X * tileWidth, point.Y * tileHeight) - this.TopLeftPositionInPixels + this.MapOffset;
        }

        public int MapPixelHeight
        {
            get { return mapHeightInTiles * tileHeight; }
        }

        public int WidthInTiles
        {
            get { return mapWidthInTiles; }
        }

        public int HeightInTiles
        {
            get { return mapHeightInTiles; }
        }

        public int TileWidth
        {
            get { return tileWidth; }
        }

        public int TileHeight
        {
            get { return tileHeight; }
        }

        public Vector2 TopLeftPositionInPixels
        {
            get
            { return new Vector2(screenRectangle.X, screenRectangle.Y); }

            // Each axis is clamped to 0..max before being truncated to int, so the view never
            // scrolls past the map's top-left or bottom-right edge.
            set
            {
                screenRectangle.X = (int)MathHelper.Clamp(value.X, 0, maxCameraX);
                screenRectangle.Y = (int)MathHelper.Clamp(value.Y, 0, maxCameraY);
            }
        }

        public Vector2 MapOffset
        {
            get
            {
                return new Vector2(xPixelOffset, yPixelOffset);
            }
        }

        /// <summary>
        /// Converts a tile plus a sub-tile pixel offset into map pixels. For example, tile (10,4)
        /// with 32px tiles and offset (8,0) gives the centre point (328,128).
        /// </summary>
        public void SetCameraCenter(Point location, Vector2 pixelOffsetFromLocation)
        {
            SetCameraCenter(new Vector2(location.X * tileWidth + pixelOffsetFromLocation.X, location.Y * tileHeight + pixelOffsetFromLocation.Y));
        }

        /// <summary>
        /// Subtracts half the viewport size to get the top-left. With an 800x480 viewport and
        /// centre (1000,600), the top-left becomes (600,360) before clamping, so near map edges the
        /// target is no longer centred.
        /// </summary>
        public void SetCameraCenter(Vector2 centerPositionInMapPixels)
        {
            TopLeftPositionInPixels = new Vector2(centerPositionInMapPixels.X - (screenRectangle.Width / 2), centerPositionInMapPixels.Y - (screenRectangle.Height / 2));
        }

        /// <summary>
        /// The X and Y of the given rectangle become the camera position as passed, without
        /// clamping, until the next SetCameraCenter or setter call moves it.
        /// </summary>
        public void SetScreenRectangle(Rectangle screenRectangle)
        {
            int mapPixelWidth = mapWidthInTiles * tileWidth;
            int mapPixelHeight = mapHeightInTiles * tileHeight;
            this.screenRectangle = screenRectangle;
            ResetMaxPosition(mapPixelWidth, mapPixelHeight);

            screenTileWidth = (screenRectangle.Width / tileWidth) + 2;
            screenTileHeight = (screenRectangle.Height / tileHeight) + 2;

            xPixelOffset = 0;
            // Example: a map 20 tiles of 32px wide is 640px, so on an 800px screen xPixelOffset =
            // 80 and the map sits centred. It is 0 whenever the map is at least as wide as the
            // screen.
            if (mapPixelWidth < screenRectangle.Width)
            {
                xPixelOffset = (screenRectangle.Width - mapPixelWidth) / 2;
            }

            yPixelOffset = 0;
            if (mapPixelHeight < screenRectangle.Height)
            {
                yPixelOffset = (screenRectangle.Height - mapPixelHeight) / 2;
            }
        }

        /// <summary>
        /// Integer division floors both the start tile and the tile count, so a partly visible tile
        /// on the right or bottom is not counted. Callers that draw from this add extra rows and
        /// columns themselves.
        /// </summary>
        public Rectangle ScreenRectangleInTiles
        {
            get { return new Rectangle()
                            {
                                X = (screenRectangle.X / tileWidth),
                                Y = (screenRectangle.Y / tileHeight),
                                Width = screenRectangle.Width / tileWidth,
                                Height = screenRectangle.Height / tileHeight
                            }; }

        }

        /// <summary>
        /// When the screen is larger than the map on an axis, the limit is 0, so the camera stays
        /// at 0 on that axis and MapOffset does the centring instead.
        /// </summary>
        private void ResetMaxPosition(int mapPixelWidth, int mapPixelHeight)
        {
            if (screenRectangle.Width > mapPixelWidth)
            {
                maxCameraX = 0;
            }
            else
            {
                maxCameraX = mapPixelWidth - screenRectangle.Width;
            }

            if (screenRectangle.Height > mapPixelHeight)
            {
                maxCameraY = 0;
            }
            else
            {
                maxCameraY = mapPixelHeight - screenRectangle.Height;
            }
        }
    }
}
