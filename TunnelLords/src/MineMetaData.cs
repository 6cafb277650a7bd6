/*
 * Holds fixed mine layout values. It derives the map height in tiles from the deepest EndLevel
 * among the given map levels, plus the town row offset and one more row.
 */
using TunnelLordsData;

namespace TunnelLords
{
    class MineMetaData
    {
        #region Constructors (1) 

        public MineMetaData(MapLevelData[] mapLevelDataArray)
        {
            // Starts at 1, so an empty array gives a height of 1 + 34 + 1 = 36 tiles; a null array
            // throws at the foreach.
            int deepestEndLevel = 1;
            foreach(MapLevelData level in mapLevelDataArray)
            {
                if(level.EndLevel > deepestEndLevel)
                {
                    deepestEndLevel = level.EndLevel;
                }
            }

            // Example: a deepest EndLevel of 100 gives 100 + 34 + 1 = 135 rows.
            mapHeightInTiles = deepestEndLevel + townYLevel + 1;
        }

        #endregion Constructors 

        const int tileWidth = 100;
        const int tileHeight = 100;
        const int drillshipWidth = 70;
        const int drillshipHeight = 70;
        const int mapWidthInTiles = 32;
        const int townYLevel = 34;
        const int drillshipMinMapTile = 26;
        const int trialEndDepth = 67;

        readonly int mapHeightInTiles;

        #region Properties (9) 

        public int TileWidth
        {
            get { return tileWidth; }
        }

        public int TileHeight
        {
            get { return tileHeight; }
        }

        public int DrillshipWidth
        {
            get { return drillshipWidth; }
        }

        public int DrillshipHeight
        {
            get { return drillshipHeight; }
        }

        public int MapWidthInTiles
        {
            get { return mapWidthInTiles; }
        }

        public int MapHeightInTiles
        {
            get { return mapHeightInTiles; }
        }

        public int TownYLevel
        {
            get { return townYLevel; }
        }

        public int TrialEndDepth
        {
            get { return trialEndDepth; }
        }

        public int DrillshipMinMapTile
        {
            get { return drillshipMinMapTile; }
        }

        #endregion Properties 
    }
}
