/*
 * Provides the shared grid logic for the tile map. Tiles are stored row by row in a flat array.
 * Helpers convert between points and indices, find the eight neighbours (null past the map
 * border), stamp multi-tile sets, and choose which dirt-edge tile fits around dug-out cells.
 * Subclasses must fill Tiles before using the neighbour or edge methods, because these read and
 * replace array entries. Tile data is looked up by name in the dictionary loaded from TileData
 * content, so a missing name throws KeyNotFoundException.
 */
namespace TunnelLords.Map
{
    using System.Collections.Generic;
    using System.Globalization;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;

    using TunnelLordsData;

    internal abstract class MapBase
    {
        #region Fields

        /// <summary>
        /// Stored row by row, index = x + y * MapWidthInTiles. This class never creates the array;
        /// subclasses assign it.
        /// </summary>
        protected Tile[] Tiles;

        protected Dictionary<string, TileData> TileDataDic;

        protected ContentManager Content;

        protected int MapWidthInTiles;

        protected int MapHeightInTiles;

        private int townLevel;

        #endregion

        #region Constructors and Destructors

        public MapBase(ContentManager content, bool isDebugMode, int mapWidthInTiles, int mapHeightInTiles, int townLevel)
        {
            this.IsDebugMode = isDebugMode;
            this.townLevel = townLevel;
            this.Content = content;
            this.MapWidthInTiles = mapWidthInTiles;
            this.MapHeightInTiles = mapHeightInTiles;
            this.TileDataDic = content.Load<Dictionary<string, TileData>>("TileData");
        }

        #endregion

        #region Public Properties

        public int TownLevel
        {
            get
            {
                return this.townLevel;
            }
        }

        #endregion

        #region Properties

        protected bool IsDebugMode { get; private set; }

        #endregion

        #region Public Methods and Operators

        public int FindIndex(Point point)
        {
            // There is no bounds check. With width 30, (2, 3) gives 92, and an x past the width
            // would spill into the next row.
            return point.X + point.Y * this.MapWidthInTiles;
        }

        public Point FindPoint(int index)
        {
            // Inverse of FindIndex. With width 30, index 92 gives (2, 3).
            return new Point(index % this.MapWidthInTiles, index / this.MapWidthInTiles);
        }

        /// <summary>
        /// The border tests compare against the exact edge row or column, so these helpers assume
        /// the point lies inside the map. They return null rather than an index when no neighbour
        /// exists.
        /// </summary>
        public int? FindIndexAbove(Point point)
        {
            if (point.Y == 0)
            {
                return null;
            }

            return point.X + (point.Y - 1) * this.MapWidthInTiles;
        }

        public int? FindIndexBelow(Point point)
        {
            if (point.Y == this.MapHeightInTiles - 1)
            {
                return null;
            }

            return point.X + (point.Y + 1) * this.MapWidthInTiles;
        }

        public int? FindIndexLeft(Point point)
        {
            if (point.X == 0)
            {
                return null;
            }

            return point.X - 1 + point.Y * this.MapWidthInTiles;
        }

        public int? FindIndexRight(Point point)
        {
            if (point.X == this.MapWidthInTiles - 1)
            {
                return null;
            }

            return point.X + 1 + point.Y * this.MapWidthInTiles;
        }

        /// <summary>
        /// Diagonal lookups return null if either coordinate sits on the relevant border, so
        /// corners have only three neighbours.
        /// </summary>
        public int? FindIndexTopRight(Point point)
        {
            if (point.X == this.MapWidthInTiles - 1 || point.Y == 0)
            {
                return null;
            }

            return point.X + 1 + (point.Y - 1) * this.MapWidthInTiles;
        }

        public int? FindIndexBottomRight(Point point)
        {
            if (point.X == this.MapWidthInTiles - 1 || point.Y == this.MapHeightInTiles - 1)
            {
                return null;
            }

            return point.X + 1 + (point.Y + 1) * this.MapWidthInTiles;
        }

        public int? FindIndexBottomLeft(Point point)
        {
            if (point.X == 0 || point.Y == this.MapHeightInTiles - 1)
            {
                return null;
            }

            return point.X - 1 + (point.Y + 1) * this.MapWidthInTiles;
        }

        public int? FindIndexTopLeft(Point point)
        {
            if (point.X == 0 || point.Y == 0)
            {
                return null;
            }

            return point.X - 1 + (point.Y - 1) * this.MapWidthInTiles;
        }

        /// <summary>
        /// Each piece is named baseName plus its row-by-row number within the set. For example, a
        /// Smelter set 3 wide and 2 high uses Smelter0 to Smelter5, with Smelter4 at (startX + 1,
        /// startY + 1).
        /// </summary>
        public void ChangeTileSet(string baseName, Point startPoint, int width, int height)
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    string tileName = baseName + (x + y * width).ToString(CultureInfo.InvariantCulture);
                    this.Tiles[this.FindIndex(new Point(startPoint.X + x, startPoint.Y + y))] = new Tile(this.TileDataDic[tileName], this.Content);
                }
            }
        }

        #endregion

        #region Methods

        protected LocalArea GetLocalArea(int index)
        {
            return this.GetLocalArea(this.FindPoint(index));
        }

        protected LocalArea GetLocalArea(Point point)
        {
            // Neighbours past the map border are set to null through RetrieveTile; real neighbours
            // refer to the entries in Tiles.
            LocalArea localArea = new LocalArea();
            localArea.Index = this.FindIndex(point);
            localArea.Point = point;
            localArea.Center = this.RetrieveTile(localArea.Index);

            int? neighbourIndex = this.FindIndexAbove(point);
            localArea.North = this.RetrieveTile(neighbourIndex);
            neighbourIndex = this.FindIndexRight(point);
            localArea.East = this.RetrieveTile(neighbourIndex);
            neighbourIndex = this.FindIndexBelow(point);
            localArea.South = this.RetrieveTile(neighbourIndex);
            neighbourIndex = this.FindIndexLeft(point);
            localArea.West = this.RetrieveTile(neighbourIndex);
            neighbourIndex = this.FindIndexTopLeft(point);
            localArea.NorthWest = this.RetrieveTile(neighbourIndex);
            neighbourIndex = this.FindIndexTopRight(point);
            localArea.NorthEast = this.RetrieveTile(neighbourIndex);
            neighbourIndex = this.FindIndexBottomLeft(point);
            localArea.SouthWest = this.RetrieveTile(neighbourIndex);
            neighbourIndex = this.FindIndexBottomRight(point);
            localArea.SouthEast = this.RetrieveTile(neighbourIndex);
            return localArea;
        }

        protected void CheckEmptyTilesAroundIndex(int index)
        {
            // Delegates to PlaceEmptyTile(int), which also re-edges the four direct neighbours.
            this.PlaceEmptyTile(index);
        }

        protected void PlaceEmptyTileWhenDrilling(int index, Directions direction)
        {
            // The replacement tile goes only into this LocalArea, not into Tiles. The centre's
            // edge tile is therefore chosen as if the neighbour in the drilling direction were
            // EmptyAllAround, while the array keeps its old neighbour. North has no branch.
            LocalArea localArea = this.GetLocalArea(index);

            if (direction == Directions.South)
            {
                localArea.South = new Tile(this.TileDataDic["EmptyAllAround"], this.Content);
            }

            if (direction == Directions.East)
            {
                localArea.East = new Tile(this.TileDataDic["EmptyAllAround"], this.Content);
            }

            if (direction == Directions.West)
            {
                localArea.West = new Tile(this.TileDataDic["EmptyAllAround"], this.Content);
            }

            this.PlaceEmptyTile(localArea);
        }

        protected void PlaceEmptyTile(int index)
        {
            // Re-edges the tile at index, then each existing direct neighbour, one level deep with
            // no further recursion.
            LocalArea localArea = this.GetLocalArea(index);
            this.PlaceEmptyTile(localArea);

            // The neighbours' LocalAreas are built after the centre was replaced, so they see its
            // new tile.
            if (localArea.West != null)
            {
                this.PlaceEmptyTile(this.GetLocalArea(this.FindIndexLeft(localArea.Point).Value));
            }

            if (localArea.East != null)
            {
                this.PlaceEmptyTile(this.GetLocalArea(this.FindIndexRight(localArea.Point).Value));
            }

            if (localArea.North != null)
            {
                this.PlaceEmptyTile(this.GetLocalArea(this.FindIndexAbove(localArea.Point).Value));
            }

            if (localArea.South != null)
            {
                this.PlaceEmptyTile(this.GetLocalArea(this.FindIndexBelow(localArea.Point).Value));
            }
        }

        protected void PlaceEmptyTile(LocalArea localArea)
        {
            // Only tiles in the EmptyDirt group are re-chosen. Anything else, including a null
            // group, is returned untouched.
            if (localArea.Center.Group == null || localArea.Center.Group != "EmptyDirt")
            {
                return;
            }

            string tileName;

            // The first matching check wins: all four sides, then single sides, then pairs, then
            // triples. Anything unmatched ends at DirtAllSides. Each chosen name lists the sides
            // missing from the checked set; for example, only West gives DirtTopRightBottom.
            if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.South, Directions.West, Directions.East, Directions.North }))
            {
                tileName = "EmptyAllAround";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.West }))
            {
                tileName = "DirtTopRightBottom";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.North }))
            {
                tileName = "DirtRightBottomLeft";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.East }))
            {
                tileName = "DirtBottomLeftTop";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.South }))
            {
                tileName = "DirtLeftTopRight";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.West, Directions.East }))
            {
                tileName = "DirtBottomTop";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.South, Directions.North }))
            {
                tileName = "DirtLeftRight";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.West, Directions.North }))
            {
                tileName = "DirtRightBottom";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.East, Directions.North }))
            {
                tileName = "DirtBottomLeft";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.South, Directions.East }))
            {
                tileName = "DirtLeftTop";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.South, Directions.West }))
            {
                tileName = "DirtTopRight";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.West, Directions.East, Directions.North }))
            {
                tileName = "DirtBottom";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.South, Directions.East, Directions.North }))
            {
                tileName = "DirtLeft";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.South, Directions.West, Directions.East }))
            {
                tileName = "DirtTop";
            }
            else if (localArea.OnlyListedAdjacentAreasEmpty(new[] { Directions.South, Directions.West, Directions.North }))
            {
                tileName = "DirtRight";
            }
            else
            {
                tileName = "DirtAllSides";
            }

            // Replaces the array entry with a freshly built Tile, which reloads its textures
            // through the Tile constructor.
            this.Tiles[localArea.Index] = new Tile(this.TileDataDic[tileName], this.Content);
        }

        /// <summary>
        /// A null index, meaning off the map, yields a null tile.
        /// </summary>
        private Tile RetrieveTile(int? index)
        {
            if (!index.HasValue)
            {
                return null;
            }

            return this.Tiles[index.Value];
        }

        #endregion
    }
}
