/*
 * Plays whole situations in a game started by GameFixture: a new game is reached through the
 * menus, then the map or ship state is changed directly and frames are run until bulletins, HUD
 * warnings, damage, falling, the demo depth limit, game over or the rocket launch show. Each test
 * class gets its own fixture, and so its own game. Mine.NewGame and Mine.DigShaft are the shared
 * steps, and frame counts, at about 60 a second, are waits long enough for screens and timers to
 * finish.
 */
using System;
using System.Reflection;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TunnelLords.Drillship;
using TunnelLords.Drillship.Movement;
using TunnelLords.Map;
using TunnelLords.Screens;
using Xunit;

namespace TunnelLords.Tests
{
    /// <summary>
    /// Shared steps for starting a game and shaping the mine under it.
    /// </summary>
    internal static class Mine
    {
        /// <summary>
        /// Enter through controller select or the main menu until a new game is on the map.
        /// </summary>
        internal static MineMap NewGame(GameFixture game)
        {
            // Up to five Enter presses, each followed by 30 frames, get past controller select and
            // the main menu; if the map still is not reached the assert fails the test here.
            for (int i = 0; i < 5 && game.Get<GameState>("gameState") != GameState.Map; i++)
            {
                game.Press(Keys.Enter);
                game.Frames(30);
            }
            Assert.Equal(GameState.Map, game.Get<GameState>("gameState"));
            return game.Get<MineMap>("map");
        }

        /// <summary>
        /// Empties the start column below the town down to the given row, which becomes dirt.
        /// </summary>
        internal static void DigShaft(MineMap map, int floorRow)
        {
            // With floorRow at TownLevel + 7, rows TownLevel + 1 to TownLevel + 6 become empty and
            // the ship falls six tiles onto dirt at TownLevel + 7.
            for (int y = map.TownLevel + 1; y < floorRow; y++)
            {
                map.ChangeTile("EmptyAllAround", new Point(3, y));
            }
            map.ChangeTile("Dirt", new Point(3, floorRow));
        }
    }

    public class BulletinTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public BulletinTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void CtrlOpensTheQueuedBulletinCtrlSkipsTheTypingEscClosesAndGoingDeeperQueuesTheNext()
        {
            MineMap map = Mine.NewGame(game);
            var bulletins = game.Get<BulletinManager>("bulletinManager");
            var screen = GameFixture.Field<BulletinScreen>(game.Get<ScreenController>("inGameScreenController"), "bulletinScreen");

            // Ctrl opens the bulletin queued at the start, and the screen is given up to 120
            // frames to slide in before its text is checked.
            game.Press(Keys.LeftControl);
            for (int i = 0; i < 120 && !screen.IsActive; i++)
            {
                game.Frames(1);
            }
            Assert.False(screen.IsParagraphComplete);
            // A second Ctrl must finish the typing at once while the game stays on the in-game
            // screen.
            game.Press(Keys.LeftControl);
            Assert.True(screen.IsParagraphComplete);
            Assert.Equal(GameState.InGameScreen, game.Get<GameState>("gameState"));
            // Escape closes the bulletin; 180 frames let the screen slide out and the game return
            // to the map with nothing queued.
            game.Press(Keys.Escape);
            game.Frames(180);
            Assert.Equal(GameState.Map, game.Get<GameState>("gameState"));
            Assert.False(bulletins.IsBulletinQueued);

            // Falling seven rows down the new shaft must queue the next bulletin and light the
            // HUD's communication signal.
            Mine.DigShaft(map, map.TownLevel + 7);
            game.Frames(150);
            Assert.True(bulletins.IsBulletinQueued);
            Assert.True(GameFixture.Field<HudScreen>(map, "hudManager", "hudScreen").IsCommunicationActive);
        }
    }

    public class HudWarningTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public HudWarningTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void LowFuelFullCargoHighHeatAndLowHealthEachShowTheirWarningAndSound()
        {
            MineMap map = Mine.NewGame(game);
            var ship = game.Get<DrillshipStateInfo>("drillshipStateInfo");
            var sounds = game.Get<SoundManager>("soundManager");
            // The warning text sits four private fields deep, under the HUD manager and its
            // screens.
            var shown = GameFixture.Field<TextThatFlashesBetweenStrings>(map, "hudManager", "hudScreen", "hudWarningScreen", "flashingText");
            // One update a frame, so a warning's short sound is still listed when it is checked.
            game.Game.IsFixedTimeStep = false;

            // Waits up to 300 frames for the previous warning's sound to stop, since three of the
            // four warnings share the Caution sound, and a check would otherwise pass on the old
            // one still playing.
            void expect(string text, string sound, Action cause)
            {
                for (int i = 0; i < 300 && sounds.IsSoundPlaying(sound); i++)
                {
                    game.Frames(1);
                }
                cause();
                // The gauges take the change on the first frame, the warning comes on the second.
                game.Frames(2);
                Assert.Contains(text, shown.GetAllText());
                Assert.True(sounds.IsSoundPlaying(sound), text);
            }

            // Three quarters of the maximum fuel is taken away to reach the low fuel warning.
            expect("Low Fuel", "Caution", () => ship.ChangeFuel(-ship.MaxFuel * 0.75f));
            // Minerals are added until AddMineral returns false, meaning the hold takes no more.
            expect("Cargo Full", "Caution", () => { while (ship.AddMineral("Iron")) { } });
            expect("High Temperature", "Caution", () => ship.CurrentTemperature = 95);
            // Health drops by 95, which must bring the Alarm sound rather than Caution.
            expect("Health Critical", "Alarm", () => ship.ChangeHealth(-95));
        }
    }

    public class HazardTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public HazardTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void HardLandingHeatPastTheLimitAndRadioactiveCargoCostHealthAndHeatRisesWithDepth()
        {
            MineMap map = Mine.NewGame(game);
            var ship = game.Get<DrillshipStateInfo>("drillshipStateInfo");

            // After a six-tile fall onto dirt the ship must have lost health from the landing and
            // warmed above zero at that depth.
            Mine.DigShaft(map, map.TownLevel + 7);
            game.Frames(150);
            Assert.True(ship.PercentHealthRemaining < 100);
            Assert.True(ship.CurrentTemperature > 0);

            float health = ship.PercentHealthRemaining;
            // A temperature of 95 must cost health within a single frame.
            ship.CurrentTemperature = 95;
            game.Frames(1);
            Assert.True(ship.PercentHealthRemaining < health);

            // Health is then checked to hold steady over 30 frames, so any later loss is due to
            // the uranium in the hold.
            game.Frames(30);
            health = ship.PercentHealthRemaining;
            game.Frames(30);
            Assert.Equal(health, ship.PercentHealthRemaining);
            ship.AddMineral("Uranium");
            game.Frames(30);
            Assert.True(ship.PercentHealthRemaining < health);
        }
    }

    public class FallingTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public FallingTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void AFallingShipStaysFallingAndNotFlyingFromFrameToFrame()
        {
            MineMap map = Mine.NewGame(game);
            var moves = GameFixture.Field<DrillshipMoveManager>(map, "moveManager");

            // A twelve-row shaft leaves the ship still falling after one frame.
            Mine.DigShaft(map, map.TownLevel + 12);
            game.Frames(1);
            var falling = GameFixture.Field<MovementData>(moves, "moveData");
            Assert.True(falling.IsFalling);
            // The next frame starts by carrying the flags over into new move data.
            typeof(DrillshipMoveManager).GetMethod("initializeMoveData", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(moves, new object[] { false, falling.LocalArea });
            var next = GameFixture.Field<MovementData>(moves, "moveData");
            Assert.True(next.IsFalling);
            Assert.False(next.IsFlying);
        }
    }

    public class DemoLimitTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public DemoLimitTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void DrillingToTheTrialDepthOpensTheDemoScreenAndContinuingKeepsTheShipAbove()
        {
            MineMap map = Mine.NewGame(game);
            var screens = game.Get<ScreenController>("inGameScreenController");
            // trialEndDepth is a private map field, the row the demo allows the ship to reach.
            int trialEndDepth = GameFixture.Field<int>(map, "trialEndDepth");

            // The shaft ends on dirt at the trial depth; 400 frames let the ship fall and land
            // above it.
            Mine.DigShaft(map, trialEndDepth);
            game.Frames(400);
            for (int round = 0; round < 2; round++)
            {
                // Holding Down for 10 frames drills into the floor, which must open the demo
                // screen; the second round checks the same holds after continuing once.
                game.Hold(10, Keys.Down);
                var demo = Assert.IsType<DemoScreen>(GameFixture.Field<object>(screens, "activeScreen"));
                for (int i = 0; i < 120 && !demo.IsActive; i++)
                {
                    game.Frames(1);
                }
                // Ctrl, Down and Ctrl answer the demo screen; 60 frames later the ship must be
                // back on the map one row above the trial depth.
                game.Press(Keys.LeftControl);
                game.Press(Keys.Down);
                game.Press(Keys.LeftControl);
                game.Frames(60);
                Assert.Equal(GameState.Map, game.Get<GameState>("gameState"));
                Assert.Equal(trialEndDepth - 1, map.CurrentLocation.Y);
            }
        }
    }

    public class GameOverTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public GameOverTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void FuelOrHealthAtZeroWrecksTheShipThenTheMenuHasNoGameToResume()
        {
            // Two ways to wreck the ship, emptying the fuel or the health, each tried in a new
            // game started from the menu.
            foreach (Action<DrillshipStateInfo> empty in new Action<DrillshipStateInfo>[] { s => s.ChangeFuel(-s.CurrentFuel), s => s.ChangeHealth(-s.MaxHealth) })
            {
                MineMap map = Mine.NewGame(game);
                empty(game.Get<DrillshipStateInfo>("drillshipStateInfo"));
                // Two frames are enough for the map to mark the ship dead.
                game.Frames(2);
                Assert.True(GameFixture.Field<bool>(map, "isDead"));
                // 10 × 60 + 30 = 630 frames, ten and a half seconds, bring the game back to the
                // main menu with the map unloaded, which lets the next round start a new game.
                game.Frames(10 * 60 + 30);
                Assert.Equal(GameState.MainMenu, game.Get<GameState>("gameState"));
                Assert.False(map.IsMapLoaded);
            }
        }
    }

    public class RocketTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public RocketTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void LaunchTaskCountsDownCtrlSkipsTheRocketLiftsOffWithTheCameraAndTheGameEndsAtTheMenu()
        {
            MineMap map = Mine.NewGame(game);
            var rewards = game.Get<RewardManager>("rewardManager");
            // Granting the three rewards in order starts the launch task without building
            // anything.
            rewards.AccomplishReward("BuildSpacePort");
            rewards.AccomplishReward("BuildRocket");
            rewards.AccomplishReward("LaunchRocket");
            var rocket = GameFixture.Field<Spaceship>(map, "spaceshipManager", "spaceship");
            var camera = GameFixture.Field<Camera>(map, "camera");

            game.Frames(60);
            // After 60 frames the rocket is counting down, and Ctrl must skip straight to
            // ignition.
            Assert.Equal(Spaceship.RocketStage.Countdown, rocket.CurrentRocketStage);
            game.Press(Keys.LeftControl);
            Assert.Equal(Spaceship.RocketStage.Ignition, rocket.CurrentRocketStage);
            // Up to 600 frames are allowed for ignition to reach liftoff.
            for (int i = 0; i < 600 && rocket.CurrentRocketStage != Spaceship.RocketStage.Liftoff; i++)
            {
                game.Frames(1);
            }
            float cameraTop = camera.TopLeftPositionInPixels.Y;
            game.Frames(30);
            // The camera's top edge must rise, its y falling, as it follows the rocket within 30
            // frames.
            Assert.True(camera.TopLeftPositionInPixels.Y < cameraTop);
            // 20 × 60 = 1200 frames, twenty seconds, end the game at the main menu with the map
            // unloaded.
            game.Frames(20 * 60);
            Assert.Equal(GameState.MainMenu, game.Get<GameState>("gameState"));
            Assert.False(map.IsMapLoaded);
        }
    }
}
