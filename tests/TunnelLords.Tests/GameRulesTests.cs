/*
 * Checks single game rules on objects built directly, with no GameFixture and no running game:
 * which tiles the drill accepts to the west, when a westward drill counts as finished, which tile
 * the ship drills into for a given offset, and where the camera puts a map smaller than the
 * screen. Tiles are made with no sprites and a null content manager, and the drill checker and
 * drilling manager are given null.
 */
using Microsoft.Xna.Framework;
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

        /// <summary>
        /// Builds drillable ground to the south, the given tile to the west and a left-facing ship
        /// with both trailing flags false, so only the west tile decides the answer.
        /// </summary>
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

        [Fact]
        public void DrillWestIsCompleteOnceTheShipReachesTheFarSideOfTheDrilledTile()
        {
            // The drill starts at tile (5, 40) against a drillable west tile; straight after the
            // attempt it is not yet complete.
            var manager = new DrillingManager(null, 67);
            var start = new LocalArea { Point = new Point(5, 40), South = tile(TileType.Drillable), West = tile(TileType.Drillable) };
            var moveData = new MovementData(Directions.West, start, DrillshipState.FacingLeft, false, false);
            manager.AttemptDrillWest(moveData);
            Assert.False(manager.IsCompleteDrilling);

            // One update later the ship's area is centred one tile west, on (4, 40), with no
            // direction held; reaching that tile is what the test expects to end the drilling.
            var drilled = new LocalArea { Point = new Point(4, 40), South = tile(TileType.Drillable), West = tile(TileType.Impassable) };
            manager.Update(new GameTime(), new Vector2(1, 0), new MovementData(Directions.Center, drilled, moveData.DrillshipState, false, false));
            Assert.True(manager.IsCompleteDrilling);
        }

        [Fact]
        public void ShipDrillsWestOrNorthOnlyWhenTouchingThatSide()
        {
            var helper = new LocalAreaHelper(100, 100, 70, 70);
            var area = new LocalArea { Center = tile(TileType.Empty), West = tile(TileType.Drillable), North = tile(TileType.Drillable) };
            // An offset of 15 from the edge keeps the drill in the ship's own centre tile; only a
            // zero offset reaches the west or north neighbour.
            Assert.Same(area.Center, helper.FindTileDrillingInto(Directions.West, area, new Vector2(15, 0)));
            Assert.Same(area.West, helper.FindTileDrillingInto(Directions.West, area, Vector2.Zero));
            Assert.Same(area.Center, helper.FindTileDrillingInto(Directions.North, area, new Vector2(0, 15)));
            Assert.Same(area.North, helper.FindTileDrillingInto(Directions.North, area, Vector2.Zero));
        }

        [Fact]
        public void CameraCentresAMapSmallerThanTheScreenAndReportsItsPixelHeight()
        {
            // Read as a 10 by 5 tile map of 10 by 10 pixel tiles, the map is 100 by 50 pixels;
            // centred on a 200 by 100 screen, its top-left tile lands at ((200 - 100) / 2, (100 -
            // 50) / 2) = (50, 25), and its pixel height is 5 × 10 = 50.
            var camera = new Camera(new Rectangle(0, 0, 200, 100), 10, 5, 10, 10);
            Assert.Equal(new Vector2(50, 25), camera.PositionOfTileOnScreen(Point.Zero));
            Assert.Equal(50, camera.MapPixelHeight);
        }
    }
}
