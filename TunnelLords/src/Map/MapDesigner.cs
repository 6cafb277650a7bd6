/*
 * Generates a new map row by row. Space and sky fill the rows above the town row, and the town row
 * itself holds a signpost. Below it come a surface edge row and bordered underground rows whose
 * contents are drawn at random from per-depth percentage tables. Building tile sets are then
 * stamped over the town row and the row above it. A final pass re-edges every dug-out tile once
 * all neighbours exist. It can also rewrite an existing map so the trial-end row holds no
 * impassable tiles, then re-edge the rows on either side.
 */
namespace TunnelLords.Map
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;

    using TunnelLordsData;

    using Color = Microsoft.Xna.Framework.Color;

    internal class MapDesigner : MapBase
    {
        #region Fields

        private readonly Random random = new Random();

        private readonly MapLevelData[] mapData;

        /// <summary>
        /// Holds every TileData flagged RandomlyPlaced, gathered in the constructor.
        /// </summary>
        private readonly List<TileData> availableTiles = new List<TileData>();

        private readonly int trialEndDepth;

        private readonly int townLevel;

        private const string defaultTileName = "Dirt";

        private const string magma = "Magma";

        private const string rock = "BigRock";

        #endregion

        #region Constructors and Destructors

        public MapDesigner(ContentManager content, bool isDebugMode, int mapWidthInTiles, int mapHeightInTiles, int townLevel, int trialEndDepth)
            : base(content, isDebugMode, mapWidthInTiles, mapHeightInTiles, townLevel)
        {
            this.mapData = this.Content.Load<MapLevelData[]>("MapData");
            this.townLevel = townLevel;
            this.trialEndDepth = trialEndDepth;

            foreach (KeyValuePair<string, TileData> pair in this.TileDataDic)
            {
                if (pair.Value.RandomlyPlaced)
                {
                    this.availableTiles.Add(pair.Value);
                }
            }
        }

        #endregion

        #region Public Methods and Operators

        public Tile[] BuildNewMapData()
        {
            this.Tiles = new Tile[this.MapWidthInTiles * this.MapHeightInTiles];

            for (int y = 0; y < this.MapHeightInTiles; y++)
            {
                for (int x = 0; x < this.MapWidthInTiles; x++)
                {
                    this.Tiles[y * this.MapWidthInTiles + x] = this.SelectTile(x, y);
                }

                // A row counted as nearly all rock gets its middle tile forced to Dirt. With width
                // 30, 28 or more rock tiles trigger the swap at x = 15.
                if (this.RowFilledWithRock(y))
                {
                    this.Tiles[(y * this.MapWidthInTiles) + (this.MapWidthInTiles / 2)] = new Tile(this.TileDataDic[defaultTileName], this.Content);
                    this.RowFilledWithRock(y);
                }
            }

            // Each set is two rows tall, starting one row above the town row, so it covers that
            // row and the town row itself. The columns are fixed; for example, the Garage spans
            // columns 22 to 25.
            this.ChangeTileSet("Smelter", new Point(8, this.TownLevel - 1), 3, 2);
            this.ChangeTileSet("House", new Point(3, this.TownLevel - 1), 2, 2);
            this.ChangeTileSet("FuelFarm", new Point(19, this.TownLevel - 1), 3, 2);
            this.ChangeTileSet("Garage", new Point(22, this.TownLevel - 1), 4, 2);
            // Runs only after every tile exists, because choosing an edge reads all four
            // neighbours.
            this.ReplaceEmptyTiles();
            return this.Tiles;
        }

        /// <summary>
        /// Adopts the passed array as Tiles, edits it in place and returns the same array.
        /// </summary>
        public Tile[] AddDirtToDemoRow(Tile[] tiles)
        {
            this.Tiles = tiles;
            for (int x = 0; x < this.MapWidthInTiles; x++)
            {
                // Every Impassable tile on the trial-end row becomes Dirt, which is the same rule
                // SelectTile applies when building a new map.
                this.PlaceDirtIfEmptyDirtPresent(this.trialEndDepth * this.MapWidthInTiles + x);
            }

            for (int x = 0; x < this.MapWidthInTiles; x++)
            {
                // The rows above and below are re-edged because their open tiles may border cells
                // that just changed.
                this.RecheckEmptyDirtEdges((this.trialEndDepth - 1) * this.MapWidthInTiles + x);
                this.RecheckEmptyDirtEdges((this.trialEndDepth + 1) * this.MapWidthInTiles + x);
            }

            return this.Tiles;
        }

        private void PlaceDirtIfEmptyDirtPresent(int index)
        {
            if (this.Tiles[index].TileType == TileType.Impassable)
            {
                this.Tiles[index] = new Tile(this.TileDataDic[defaultTileName], this.Content);
            }
        }

        private void RecheckEmptyDirtEdges(int index)
        {
            if (this.Tiles[index].Group != null && this.Tiles[index].Group == "EmptyDirt")
            {
                this.PlaceEmptyTile(index);
            }
        }

        #endregion

        #region Methods

        private TileData GetSkyTile(int y)
        {
            // Rows 0 to 7 are Space, and rows 8 to 27 use numbered sky tiles from Sky20 down to
            // Sky1. Row 28 and below are plain Sky. For example, y = 10 gives Sky18.
            int skyMax = 28;
            int skyLevels = 20;
            if (y < skyMax - skyLevels)
            {
                return this.TileDataDic["Space"];
            }

            if (y < skyMax)
            {
                return this.TileDataDic["Sky" + (skyMax - y)];
            }

            return this.TileDataDic["Sky"];
        }

        private Tile SelectTile(int x, int y)
        {
            TileData tileData;
            // Branch order sets precedence: town rows come before borders, corners before plain
            // edges, and the debug column x = 1 before random content.
            if (y < this.TownLevel)
            {
                tileData = this.GetSkyTile(y);
            }
            else if (y == this.TownLevel)
            {
                tileData = this.GetTownLevelTile(x);
            }
            else if (y == this.TownLevel + 1)
            {
                tileData = this.GetLevelBelowTownTile(x);
            }
            else if (x == 0 && y == this.MapHeightInTiles - 1)
            {
                tileData = this.TileDataDic["BottomLeftEdge"];
            }
            else if (x == this.MapWidthInTiles - 1 && y == this.MapHeightInTiles - 1)
            {
                tileData = this.TileDataDic["BottomRightEdge"];
            }
            else if (x == 0)
            {
                tileData = this.TileDataDic["LeftEdge"];
            }
            else if (x == this.MapWidthInTiles - 1)
            {
                tileData = this.TileDataDic["RightEdge"];
            }
            else if (y == this.MapHeightInTiles - 1)
            {
                tileData = this.TileDataDic["BottomEdge"];
            }
            else if (this.IsDebugMode && x == 1)
            {
                tileData = this.TileDataDic["EmptyAllAround"];
            }
            else
            {
                tileData = this.GetTileFromCurrentLevel(y);
            }

            // This check runs after every branch, so even a border tile on the trial-end row is
            // swapped if it is Impassable.
            if (y == this.trialEndDepth && tileData.TileType == TileType.Impassable)
            {
                tileData = this.TileDataDic[defaultTileName];
            }

            return new Tile(tileData, this.Content);
        }

        private TileData GetTownLevelTile(int x)
        {
            if (x == 12)
            {
                return this.TileDataDic["Signpost"];
            }

            return this.TileDataDic["Sky"];
        }

        private TileData GetLevelBelowTownTile(int x)
        {
            // Columns 1 and width - 2 fall through to Dirt. They lie between the corner tiles and
            // the inner-edge tiles.
            if (x == 0)
            {
                return this.TileDataDic["TopLeftEdge"];
            }

            if (x == this.MapWidthInTiles - 1)
            {
                return this.TileDataDic["TopRightEdge"];
            }

            if (x == 2)
            {
                return this.TileDataDic["TopInnerLeftEdge"];
            }

            if (x == this.MapWidthInTiles - 3)
            {
                return this.TileDataDic["TopInnerRightEdge"];
            }

            if (x > 1 && x < this.MapWidthInTiles - 2)
            {
                return this.TileDataDic["TopEdge"];
            }

            return this.TileDataDic[defaultTileName];
        }

        private TileData GetTileFromCurrentLevel(int y)
        {
            // Level ranges in the map data are depths below the town row, so y is shifted first.
            // With townLevel 30, y = 45 gives depth 15. The first range containing that depth
            // wins, and if no range matches the tile is Dirt.
            y = y - this.townLevel;

            foreach (MapLevelData mapLevel in this.mapData)
            {
                if (mapLevel.StartLevel <= y && mapLevel.EndLevel >= y)
                {
                    return this.GetRandomTile(mapLevel.ObjectsInLevel);
                }
            }

            return this.TileDataDic[defaultTileName];
        }

        private bool RowFilledWithRock(int y)
        {
            int rockCount = 0;

            for (int x = 0; x < this.MapWidthInTiles; x++)
            {
                // Uses Contains, so numbered variants such as BigRock3 are counted too.
                if (this.Tiles[y * this.MapWidthInTiles + x].Name.Contains(rock))
                {
                    rockCount++;
                }
            }

            return rockCount >= this.MapWidthInTiles - 2;
        }

        private TileData GetRandomTile(ObjectAmount[] objectAmounts)
        {
            // The Percent values stack into ranges over 0 to 100. Entries of 60 and 30 give the
            // first tile for rolls below 60 and the second from 60 up to 90. The remaining 10%
            // becomes Dirt.
            double randomNumber = this.random.NextDouble() * 100;
            double endRange = 0;

            foreach (ObjectAmount objectAmount in objectAmounts)
            {
                endRange += objectAmount.Percent;

                if (randomNumber < endRange)
                {
                    string tileName = objectAmount.Name;

                    // Magma and BigRock entries are expanded to a random variant, Magma1 to Magma3
                    // or BigRock1 to BigRock4, because Random.Next excludes its upper bound.
                    if (tileName == magma)
                    {
                        tileName = this.GetMagmaTileName();
                    }
                    else if (tileName == rock)
                    {
                        tileName = this.GetRockTileName();
                    }
                    
                    return this.TileDataDic[tileName];
                }
            }

            return this.TileDataDic[defaultTileName];
        }

        private void ReplaceEmptyTiles()
        {
            for (int x = 0; x < this.MapWidthInTiles; x++)
            {
                for (int y = 0; y < this.MapHeightInTiles; y++)
                {
                    LocalArea localArea = this.GetLocalArea(new Point(x, y));
                    this.PlaceEmptyTile(localArea);
                }
            }
        }

        private string GetMagmaTileName()
        {
            return magma + this.random.Next(1, 4);
        }

        private string GetRockTileName()
        {
            return rock + this.random.Next(1, 5);
        }

        #endregion
    }
}
