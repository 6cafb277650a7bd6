using TunnelLords.Drillship;
using TunnelLords.Drillship.Movement;
using TunnelLords.Map;
using TunnelLordsData;
using Xunit;

namespace TunnelLords.Tests
{
    public class GameRulesTests
    {
        // No sprites, so the tile never touches the content manager.
        private static Tile tile(TileType type)
        {
            return new Tile(new TileData { Name = type.ToString(), TileType = type, Sprites = new string[0] }, null);
        }

        private static bool canDrillWest(TileType westTile)
        {
            var area = new LocalArea { South = tile(TileType.Drillable), West = tile(westTile) };
            var moveData = new MovementData(Directions.West, area, DrillshipState.FacingLeft, false, false);
            return new DrillChecker(null).CheckDrillWest(moveData);
        }

        [Fact]
        public void ShipDrillsDrillableTileButNotImpassableOne()
        {
            Assert.True(canDrillWest(TileType.Drillable));
            Assert.False(canDrillWest(TileType.Impassable));
            Assert.False(canDrillWest(TileType.Empty));
        }
    }
}
