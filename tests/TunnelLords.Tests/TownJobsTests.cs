/*
 * Tests that play the town's jobs with keys: driving and drilling, the inventory, the smelter, the
 * fuel farm, the garage, the signpost's tasks and the factory. They check money, fuel, health,
 * cargo and town tiles. The constructor runs before every test and starts a new game, so each test
 * begins on a fresh map. The map, ship and state are fetched from the fixture on every use, so
 * they refer to the current game. driveTo steers by holding an arrow key through the fixture's
 * shared HeldKeys list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TunnelLords.Drillship;
using TunnelLords.Map;
using TunnelLordsData;
using Xunit;

namespace TunnelLords.Tests
{
    /// <summary>
    /// The town's jobs played with the keys, each on a new game started from the title menu, with
    /// the bulletins turned off as the options allow. Town doors: smelter 8, signpost 12, fuel
    /// farm 20, garage 23, factory 11 once built.
    /// </summary>
    public class TownJobsTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public TownJobsTests(GameFixture game)
        {
            this.game = game;
            // The map is unloaded only before this fixture's first game. In that case Enter leaves
            // the controller-select screen, and bulletins are switched off before the new game
            // starts.
            if (!map.IsMapLoaded)
            {
                game.Press(Keys.Enter);
                game.Frames(30);
                game.Get<BulletinManager>("bulletinManager").ShowBulletins = false;
            }
            else
            {
                // A screen left open closes first; then the title menu has Resume Game above.
                if (!onMap)
                {
                    game.PressEach(60, Keys.Escape);
                }
                // Escape from the map opens the title menu, and Down moves from Resume Game to
                // Start New Game for the Enter below.
                game.PressEach(60, Keys.Escape, Keys.Down);
            }
            game.Press(Keys.Enter);
            game.Frames(60);
        }

        /// <summary>
        /// Each read goes through the fixture again, because starting a new game may replace the
        /// map object.
        /// </summary>
        private MineMap map { get { return game.Get<MineMap>("map"); } }

        private DrillshipStateInfo ship { get { return game.Get<DrillshipStateInfo>("drillshipStateInfo"); } }

        private bool onMap { get { return game.Get<GameState>("gameState") == GameState.Map; } }

        /// <summary>
        /// FindIndex turns a map point into an index in the flat tile array that PrepareSaveData
        /// returns.
        /// </summary>
        private string tileName(int x, int y)
        {
            return map.PrepareSaveData()[map.FindIndex(new Point(x, y))].Name;
        }

        /// <summary>
        /// Holds the arrow until the ship reaches the column, then lets it roll to a stop.
        /// </summary>
        private void driveTo(int x)
        {
            // Keys in HeldKeys stay held on every frame until the list is cleared.
            List<Keys> keys = GameFixture.HeldKeys;
            keys.Add(map.CurrentLocation.X < x ? Keys.Right : Keys.Left);
            // The loop stops after 600 frames even if the column is never reached; the test's
            // asserts then fail.
            for (int i = 0; i < 600 && map.CurrentLocation.X != x; i++)
            {
                game.Frames(1);
            }
            keys.Clear();
            // After the key is released, 60 frames let the ship roll to a stop on or near the
            // column.
            game.Frames(60);
        }

        [Fact]
        public void ArrowsDriveDrillAndFlyAndDrilledMineralsGoIntoTheCargo()
        {
            int town = map.TownLevel;
            // The rocks at (3, town + 2) and (5, town + 1) stop the drilling, so Down takes only
            // the iron and Right takes only the copper.
            map.ChangeTile("Iron", new Point(3, town + 1));
            map.ChangeTile("Copper", new Point(4, town + 1));
            map.ChangeTile("BigRock1", new Point(3, town + 2));
            map.ChangeTile("BigRock1", new Point(5, town + 1));

            game.Hold(200, Keys.Down);
            game.Hold(200, Keys.Right);

            Assert.Equal(new Point(4, town + 1), map.CurrentLocation);
            // The tile the ship now occupies was emptied by the drilling.
            Assert.Equal(TileType.Empty, map.GetTilesSpanned()[0].TileType);
            Assert.Equal(1, ship.MineralAmount("Iron"));
            Assert.Equal(1, ship.MineralAmount("Copper"));
            var mineralText = GameFixture.Field<MineralText>(map, "mineralText");
            // The mineral text pops up at the copper tile that was drilled last.
            Assert.Equal(new Point(4, town + 1), mineralText.StartPosition);
            Assert.True(ship.CurrentFuel < ship.MaxFuel);
            game.Hold(60, Keys.Up);
            // Holding Up flies the ship above the town row, since a smaller Y is higher.
            Assert.True(map.CurrentLocation.Y < town);
        }

        [Fact]
        public void InventoryListsTheCargoDumpsOneWithZAndAllWithCtrlAndEscapeCloses()
        {
            ship.AddMineral("Iron");
            ship.AddMineral("Iron");
            ship.AddMineral("Copper");

            game.PressEach(60, Keys.I, Keys.Z);
            Assert.Equal(1, ship.MineralAmount("Iron"));
            // Ctrl dumps all of the highlighted Iron but leaves the Copper, and the inventory
            // screen stays open.
            game.PressEach(60, Keys.LeftControl);
            Assert.Equal(0, ship.MineralAmount("Iron"));
            Assert.Equal(1, ship.MineralAmount("Copper"));
            Assert.False(onMap);
            game.PressEach(60, Keys.Escape);
            Assert.True(onMap);
        }

        [Fact]
        public void SmelterSellsOneWithZAndAllWithCtrlAtTheMineralsValue()
        {
            ship.AddMineral("Iron");
            ship.AddMineral("Iron");
            ship.AddMineral("Iron");
            driveTo(8);

            // Iron is worth $30; a new game has $250.
            game.PressEach(60, Keys.LeftControl, Keys.Z);
            // Z sells one Iron: 250 + 30 = 280.
            Assert.Equal(280, ship.Money);
            Assert.Equal(2, ship.MineralAmount("Iron"));
            game.PressEach(60, Keys.LeftControl);
            // Ctrl sells the other two: 280 + 2 * 30 = 340, and the cargo is empty.
            Assert.Equal(340, ship.Money);
            Assert.Equal(0, ship.CargoAmount);
        }

        [Fact]
        public void FuelFarmFillsHalfForCashThenAsMuchOfAFullTankAsTheRestBuys()
        {
            // The fuel is set to exactly 40, so the half-tank purchase is 35 litres.
            ship.ChangeFuel(40 - ship.CurrentFuel);
            driveTo(20);

            // Fuel is $3 a litre; half of the 150 litre tank is 35 litres more.
            game.PressEach(60, Keys.LeftControl, Keys.Down, Keys.LeftControl);
            Assert.Equal(75, ship.CurrentFuel);
            Assert.Equal(250 - 104, ship.Money);
            game.PressEach(60, Keys.LeftControl, Keys.LeftControl);
            // The remaining $146 buys 146 / 3 = 48 litres by integer division, plus 1, giving 124,
            // and the money drops to 0.
            Assert.Equal(75 + 146 / 3 + 1, ship.CurrentFuel);
            Assert.Equal(0, ship.Money);
        }

        [Fact]
        public void GarageRepairsTheHullForCash()
        {
            // Health goes down to 80, so 20 points are repaired: 20 * 9 = $180, leaving $70.
            ship.ChangeHealth(-20);
            driveTo(23);

            // Repairs are $9 a hull point.
            game.PressEach(60, Keys.LeftControl, Keys.LeftControl);
            Assert.Equal(100, ship.CurrentHealth);
            Assert.Equal(250 - 180, ship.Money);
        }

        [Fact]
        public void TasksTakeMoneyAndMineralsAndTheirRewardsAreBuiltInTown()
        {
            var screens = game.Get<ScreenController>("inGameScreenController");
            var tasks = game.Get<TaskManager>("taskManager");
            ship.AddMineral("Iron");
            driveTo(12);
            game.PressEach(60, Keys.LeftControl, Keys.LeftControl, Keys.Escape);
            // Handing over at the signpost puts all $250 and the one Iron into BuildFactory, so
            // the money is 0.
            Assert.Equal(new[] { 250, 1 }, tasks.GetOpenTasks["BuildFactory"].TaskRequirements.Select(r => r.CompletedAmount));
            Assert.Equal(0, ship.Money);

            // From where the signpost stands, each task's reward and the door it puts in town.
            int town = map.TownLevel;
            // Each tuple is the column to drive to, the column where the built door should appear,
            // and the tile name expected there. The last two steps both use the Spaceport7 door.
            foreach (var step in new[] { Tuple.Create(12, 11, "Factory6"), Tuple.Create(6, 6, "Lab7"),
                Tuple.Create(27, 27, "NuclearPlant7"), Tuple.Create(16, 15, "Spaceport7"), Tuple.Create(15, 15, "Spaceport7") })
            {
                driveTo(step.Item1);
                game.PressEach(60, Keys.LeftControl);
                // screens.TaskKey is the key of the task whose screen the Ctrl press just opened.
                foreach (TaskRequirement requirement in tasks.GetOpenTasks[screens.TaskKey].TaskRequirements)
                {
                    // A money requirement is met with one ChangeMoney for the whole remainder and
                    // then the loop breaks; each mineral is added one unit at a time.
                    for (int i = requirement.AmountRemaining; i > 0; i--)
                    {
                        if (requirement.Key == "Money")
                        {
                            ship.ChangeMoney(i);
                            break;
                        }
                        ship.AddMineral(requirement.Key);
                    }
                }
                game.PressEach(60, Keys.LeftControl);
                // 150 frames give the reward time to be built into the town row before the tile is
                // read.
                game.Frames(150);
                Assert.Equal(step.Item3, tileName(step.Item2, town));
            }
            Assert.Equal(new[] { "BuildFactory", "BuildLaboratory", "BuildPowerPlant", "BuildSpacePort", "BuildRocket" }, tasks.GetCompletedTasks);
            var rocket = GameFixture.Field<SpaceshipManager>(map, "spaceshipManager");
            // After BuildRocket, the rocket stands at column 17, two rows above the town.
            Assert.Equal(new Point(17, town - 2), rocket.StartPosition);
        }

        [Fact]
        public void FactorySellsTheNextPartsWithinTheLaboratorysTier()
        {
            var rewards = game.Get<RewardManager>("rewardManager");
            // The factory is built directly through the reward, without playing its task.
            rewards.AccomplishReward("BuildFactory");
            ship.ChangeMoney(10000);
            driveTo(11);

            game.PressEach(60, Keys.LeftControl, Keys.LeftControl, Keys.LeftControl);
            // The first part bought raises MaxHealth to 150 and costs 10250 - 9650 = $600.
            Assert.Equal(150, ship.MaxHealth);
            Assert.Equal(10250 - 600, ship.Money);
            game.PressEach(60, Keys.Down, Keys.Down, Keys.LeftControl, Keys.Escape);
            Assert.Equal(11, ship.MaxCargoAmount);
            rewards.AccomplishReward("BuildLaboratory");
            // Once the laboratory reward is granted, Up Up returns to the hull item, and the next
            // hull, at 200, can be bought.
            game.PressEach(60, Keys.LeftControl, Keys.Up, Keys.Up, Keys.LeftControl);
            Assert.Equal(200, ship.MaxHealth);
        }
    }
}
