/*
 * Sets up game data for a new or loaded mine. The constructor loads the map level data and creates
 * a MapDesigner sized to the map. BuildNewGame pairs a fresh save record and starting drillship
 * with tiles from the designer. BuildMap turns saved TileData back into Tile objects and can add
 * demo dirt.
 */
using TunnelLords.Map;
using TunnelLordsData;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using TunnelLords.Screens;

namespace TunnelLords
{
    class GameBuilder
    {
        private readonly MapLevelData[] mapLevelDataArray;
        private readonly ContentManager content;
        private readonly int mapWidthInTiles;
        private readonly int mapHeightInTiles;
        private MapDesigner designer;

        public GameBuilder(ContentManager content, bool isDebugMode, int mapWidthInTiles, int mapHeightInTiles, int townLevel, int trialEndDepth)
        {
            mapLevelDataArray = content.Load<MapLevelData[]>("MapData");
            this.content = content;
            this.mapWidthInTiles = mapWidthInTiles;
            this.mapHeightInTiles = mapHeightInTiles;
            designer = new MapDesigner(content, isDebugMode, mapWidthInTiles, mapHeightInTiles, townLevel, trialEndDepth);
        }

        /// <summary>
        /// Number of tiles a full map holds, stored row by row; a 40 by 100 map gives 4000.
        /// </summary>
        public int MapTileArrayLength { get { return (mapWidthInTiles * mapHeightInTiles); } }

        /// <summary>
        /// Returns the save record; the tile array comes back through the out parameter and is
        /// produced by the designer, not taken from the save data.
        /// </summary>
        public DrillshipGameSaveData BuildNewGame(out Tile[] tiles, Point startingPoint)
        {
            var newGame = new DrillshipGameSaveData();
            newGame.Location = startingPoint;
            newGame.DrillshipData = CreateNewDrillship();
            tiles = designer.BuildNewMapData();
            tiles = designer.BuildNewMapData();
            return newGame;
        }

        public Tile[] BuildMap(TileData[] tileData, int mapHeightInTiles, bool demoMode)
        {
            // Tiles are stored row-major as index = y * width + x, so with a width of 40 tile (3,
            // 2) sits at 83. tileData must hold at least width times height entries, and the
            // height parameter, not the field, sets how many rows are read.
            var tiles = new Tile[mapWidthInTiles * mapHeightInTiles];
            for (int y = 0; y < mapHeightInTiles; y++)
            {
                for (int x = 0; x < mapWidthInTiles; x++)
                {
                    tiles[(y * mapWidthInTiles) + x] = new Tile(tileData[(y * mapWidthInTiles) + x], content);
                }
            }
            if (demoMode)
                tiles = designer.AddDirtToDemoRow(tiles);
            return tiles;
        }

        /// <summary>
        /// Starting drillship with the base hull, tank, hold and radiator, price multipliers of 1
        /// so prices are unchanged, no cooling bonus and upgrade tier 1.
        /// </summary>
        private DrillshipData CreateNewDrillship()
        {
            var drillship = new DrillshipData();
            drillship.Money = 250;
            drillship.CurrentHealth = 100;
            drillship.MaxHealth = 100;
            drillship.CurrentFuel = 150;
            drillship.MaxFuel = 150;
            drillship.MaxPressure = 200;
            drillship.MaxTemperature = 100;
            drillship.MaxCargoAmount = 9;
            drillship.HullName = "Steel";
            drillship.FuelTankName = "Rigid";
            drillship.CargoHoldName = "Small";
            drillship.RadiatorName = "Air";
            drillship.FuelPurhcaseMultiplier = 1f;
            drillship.RepairPurchaseMultiplier = 1f;
            drillship.CoolingMultiplier = 0f;
            drillship.AvailableUpgradeTier = 1;
            return drillship;
        }
    }
}
