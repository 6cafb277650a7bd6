using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TunnelLords.Drillship;
using TunnelLords.Drillship.Movement;

namespace TunnelLords.Map
{
    /// <summary>
    /// Performs tasks related to LocalArea, basically ranging from complicated
    /// collision detection to falling detection.
    /// </summary>
    class LocalAreaHelper
    {
        private readonly int drillshipWidth;
        private readonly int drillshipHeight;
        private readonly int tileWidth;
        private readonly int tileHeight;

        public LocalAreaHelper(
            int tileWidth, int tileHeight,
            int drillshipWidth, int drillshipHeight)
        {
            this.tileWidth = tileWidth;
            this.tileHeight = tileHeight;
            this.drillshipWidth = drillshipWidth;
            this.drillshipHeight = drillshipHeight;
        }

        #region AABB <= AABB Reimplementation

        #region Public Methods

        /// <summary>
        /// Determines if the drillship spans two tiles horizontally.
        /// </summary>
        public bool SpansTwoTilesHorizontal(int horizontalOffset)
        {
            return spansTileEast(horizontalOffset)
                || spansTileWest(horizontalOffset);
        }

        public void SetIsFalling(MovementData moveData, Vector2 pixelOffsetFromTile)
        {
            // A ship that is drilling or flying never falls.
            if (moveData.DrillshipState.IsDrilling() || moveData.IsFlying)
            {
                moveData.IsFalling = false;
                return;
            }

            // This probes one pixel below the current position. If that pixel is free, the ship is
            // falling.
            Point newPixelOffset = new Point(
                (int)pixelOffsetFromTile.X,
                (int)pixelOffsetFromTile.Y + 1);
            moveData.IsFalling = CanMoveVertical(
                moveData.LocalArea, newPixelOffset);
        }

        public Point UpdateTilePosition(
            ref Vector2 pixelOffset, Point location,
            LocalArea localArea, bool isDrilling)
        {
            // At drillshipWidth or more pixels into the west tile the ship is fully in it. The
            // tile index moves west and the offset is rebased by one tile width.
            if (pixelOffset.X <= drillshipWidth * -1)
            {
                location.X--;
                pixelOffset.X += tileWidth;
            }
            else if (pixelOffset.X < 0)
            {
                // I'm not really sure what's going on with this code...

                // Don't shift so long as there is a current drillship pixel
                // offset that would a) be canceled out if we shift over into
                // the next tile, or b) shift the drillship beyond the 
                // boundaries of the next tile.
                if (!isDrilling
                    && !localArea.IsAreaEmpty(Directions.West))
                {
                    // A partial overlap into a solid west tile is clamped back to the tile edge
                    // unless the ship is drilling.
                    pixelOffset.X = 0;
                }
            }
            else if (pixelOffset.X >= tileWidth)
            {
                location.X++;
                pixelOffset.X -= tileWidth;
            }
            else if (pixelOffset.X > tileWidth - drillshipWidth)
            {
                if (!isDrilling
                    && !localArea.IsAreaEmpty(Directions.East))
                {
                    // A partial overlap east into solid ground is clamped so the ship's right edge
                    // meets the tile edge.
                    pixelOffset.X = tileWidth - drillshipWidth;
                }
            }

            // Vertically there is no clamping; only the tile index is rebased when the offset
            // crosses a tile.
            if (pixelOffset.Y <= drillshipHeight * -1)
            {
                location.Y--;
                pixelOffset.Y += tileHeight;
            }
            else if (pixelOffset.Y >= tileHeight)
            {
                location.Y++;
                pixelOffset.Y -= tileHeight;
            }

            return location;
        }

        public Tile FindTileDrillingInto(
            Directions direction, LocalArea localArea,
            Vector2 pixelOffset)
        {
            switch (direction)
            {
                // The ship drills into a neighbour only once it touches that side. Otherwise the
                // centre tile is returned.
                case Directions.East:
                    if (pixelOffset.X >= tileWidth - drillshipWidth)
                        return localArea.East;
                    break;
                case Directions.West:
                    // The mirror of east: the ship touches the west side at offset 0.
                    if (pixelOffset.X <= 0)
                        return localArea.West;
                    break;
                case Directions.South:
                    if (pixelOffset.Y >= tileHeight - drillshipHeight)
                        return localArea.South;
                    break;
                case Directions.North:
                    // The mirror of south: the ship touches the top side at offset 0.
                    if (pixelOffset.Y <= 0)
                        return localArea.North;
                    break;
            }

            return localArea.Center;
        }

        public List<Tile> GetTilesSpanned(
            LocalArea localArea, Point pixelOffset)
        {
            // The list holds the centre tile, plus at most one horizontal neighbour, one vertical
            // neighbour and their diagonal. That is four tiles at most.
            List<Tile> tiles = new List<Tile>();

            tiles.Add(localArea.Center);
            if (spansTileEast(pixelOffset.X))
            {
                setIfSpansTilesEast(localArea, pixelOffset.Y, tiles);
            }
            else if (spansTileWest(pixelOffset.X))
            {
                setIfSpansTilesWest(localArea, pixelOffset.Y, tiles);
            }

            if (spansTileNorth(pixelOffset.Y))
            {
                tiles.Add(localArea.North);
            }
            else if (spansTileSouth(pixelOffset.Y))
            {
                tiles.Add(localArea.South);
            }

            return tiles;
        }

        private void setIfSpansTilesEast(
            LocalArea localArea, int pixelOffsetY, List<Tile> tiles)
        {
            tiles.Add(localArea.East);

            if (spansTileNorth(pixelOffsetY))
            {
                tiles.Add(localArea.NorthEast);
            }
            else if (spansTileSouth(pixelOffsetY))
            {
                tiles.Add(localArea.SouthEast);
            }
        }

        private void setIfSpansTilesWest(
            LocalArea localArea, int pixelOffsetY, List<Tile> tiles)
        {
            tiles.Add(localArea.West);

            if (spansTileNorth(pixelOffsetY))
            {
                tiles.Add(localArea.NorthWest);
            }
            else if (spansTileSouth(pixelOffsetY))
            {
                tiles.Add(localArea.SouthWest);
            }
        }

        public bool CanMoveWest(
            LocalArea localArea,
            float oldXPixelOffset, float requestedXPixelOffset,
            float yPixelOffset)
        {
            // Staying at offset 0 or more needs no check, even when the centre tile is solid.
            if (WestMoveRemainsInCurrentTiles(requestedXPixelOffset)) return true;
            if (CanMoveIntoTileWest(localArea, yPixelOffset)) return true;

            return false;
        }

        public bool CanMoveEast(
            LocalArea localArea,
            float oldXPixelOffset, float requestedXPixelOffset,
            float yPixelOffset)
        {
            // Staying inside the tile still checks the centre tile and any vertical neighbour the
            // ship overlaps.
            if (EastMoveRemainsInCurrentTiles(requestedXPixelOffset))
            {
                return canMoveHorizInCurrentTiles(localArea, yPixelOffset);
            }

            if (CanMoveIntoTileEast(localArea, yPixelOffset)) return true;
            return CanMoveIntoTileEast(localArea, yPixelOffset);
        }

        public bool WestMoveRemainsInCurrentTiles(float newXPos)
        {
            return newXPos >= 0;
        }

        public bool EastMoveRemainsInCurrentTiles(float newXPos)
        {
            return newXPos <= (tileWidth - drillshipWidth);
        }

        /// <summary>
        /// The simple case of checking if a horizontal move will remain in the
        /// current tile area.
        /// </summary>
        /// <param name="localArea">The current localArea.</param>
        /// <param name="pixelOffsetVertical">The drillship's current vertical pixel offset.</param>
        /// <returns>
        /// True if the drillship would remain in its current tiles, or if the
        /// adjacent tiles are empty.
        /// </returns>
        private bool canMoveHorizInCurrentTiles(
            LocalArea localArea, float pixelOffsetVertical)
        {
            if (spansTileNorth(pixelOffsetVertical))
            {
                return localArea.IsAreaEmpty(Directions.North, Directions.Center);
            }
            else if (spansTileSouth(pixelOffsetVertical))
            {
                return localArea.IsAreaEmpty(Directions.South, Directions.Center);
            }
            else
            {
                return localArea.IsAreaEmpty(Directions.Center);
            }
        }

        /// <summary>
        /// Checks if a move from within the current tiles to West tiles is 
        /// legal.
        /// </summary>
        /// <param name="localArea">The current localArea.</param>
        /// <param name="yPixelOffset">The drillship's y pixel offset.
        /// For example, if a drillship is moving from tile {2,1} to tile {1,1}
        /// but is offset 20 pixels north from the y position of the center of
        /// tile {2,1} then the drillship spans the West tile and NorthWest 
        /// tile. Keep with this example and this variable is -20.
        /// </param>
        /// <returns>True if the drillship will fit in the West space.</returns>
        public bool CanMoveIntoTileWest(LocalArea localArea, float yPixelOffset)
        {
            // When the ship overlaps vertically, the diagonal tile must be empty too.
            if (spansTileNorth(yPixelOffset))
            {
                return localArea.IsAreaEmpty(
                    Directions.West, Directions.NorthWest);
            }
            else if (spansTileSouth(yPixelOffset))
            {
                return localArea.IsAreaEmpty(
                    Directions.West, Directions.SouthWest);
            }
            else
            {
                return localArea.IsAreaEmpty(Directions.West);
            }
        }

        /// <summary>
        /// Checks if a move from within the current tiles to East tiles is
        /// legal. The same XML comments from CanMoveIntoTileWest apply, but
        /// for East in this case.
        /// </summary>
        public bool CanMoveIntoTileEast(LocalArea localArea, float yPixelOffset)
        {
            if (spansTileNorth(yPixelOffset))
            {
                return localArea.IsAreaEmpty(
                    Directions.East, Directions.NorthEast);
            }
            else if (spansTileSouth(yPixelOffset))
            {
                return localArea.IsAreaEmpty(
                    Directions.East, Directions.SouthEast);
            }
            else
            {
                return localArea.IsAreaEmpty(Directions.East);
            }
        }

        public bool CanMoveVertical(LocalArea localArea, Point newPixelOffset)
        {
            // A negative Y moves into the north tile. Up to tileHeight minus drillshipHeight stays
            // inside the tile. Anything larger reaches south.
            if (newPixelOffset.Y < 0)
            {
                return canMoveIntoTileNorth(localArea, newPixelOffset);
            }
            else if (newPixelOffset.Y <= (tileHeight - drillshipHeight))
            {
                return true;
            }
            else
            {
                return canMoveIntoTileSouth(localArea, newPixelOffset);
            }
        }

        private bool canMoveIntoTileNorth(LocalArea localArea,
            Point newPixelOffset)
        {
            if (spansTileWest(newPixelOffset.X))
            {
                return localArea.IsAreaEmpty(
                    Directions.North, Directions.NorthWest);
            }
            else if (spansTileEast(newPixelOffset.X))
            {
                return localArea.IsAreaEmpty(
                    Directions.North, Directions.NorthEast);
            }
            else
            {
                return localArea.IsAreaEmpty(Directions.North);
            }
        }

        private bool canMoveIntoTileSouth(LocalArea localArea,
            Point newPixelOffset)
        {
            if (spansTileWest(newPixelOffset.X))
            {
                return localArea.IsAreaEmpty(
                    Directions.South, Directions.SouthWest);
            }
            else if (spansTileEast(newPixelOffset.X))
            {
                return localArea.IsAreaEmpty(
                    Directions.South, Directions.SouthEast);
            }
            else
            {
                return localArea.IsAreaEmpty(Directions.South);
            }
        }

        /// <summary>
        /// Checks if the drillship reaches into the tile to the north.
        /// </summary>
        private bool spansTileNorth(float pixelOffsetVertical)
        {
            // Offsets are measured from the tile's top-left corner, so a negative value means the
            // ship pokes past the north edge.
            return pixelOffsetVertical < 0;
        }

        /// <summary>
        /// Checks if the drillship reaches into the tile to the south.
        /// </summary>
        private bool spansTileSouth(float pixelOffsetVertical)
        {
            // A tile of 64 and a ship of 48 give a threshold of 16. An offset of 17 overlaps the
            // south tile.
            return pixelOffsetVertical > (tileHeight - drillshipHeight);
        }

        private bool spansTileWest(int pixelOffsetHorizontal)
        {
            return pixelOffsetHorizontal < 0;
        }

        private bool spansTileEast(int pixelOffsetHorizontal)
        {
            return pixelOffsetHorizontal > (tileWidth - drillshipWidth);
        }
        #endregion

        #endregion
    }
}
