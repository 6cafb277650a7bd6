/*
 * Tests the AllMineralsMined achievement in two ways. The first runs the shared GameFixture game:
 * mining two different minerals must set the achievement in the settings file, read back by a
 * fresh SettingsManager, and it must still be set after an Options save. The second drives an
 * AchievementManager alone, through reflection on its non-public GameEventOccurred handler.
 */
using System;
using System.Reflection;
using GameUtilities;
using Microsoft.Xna.Framework.Input;
using TunnelLords.Map;
using TunnelLords.Settings;
using TunnelLordsData;
using Xunit;

namespace TunnelLords.Tests
{
    public class AchievementTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public AchievementTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void AchievementEarnedInAGameIsWrittenReadBackAndKeptByAnOptionsSave()
        {
            MenuDriver.Choose(game, "Start New Game");
            // The map raises one event per mineral mined, as drilling does.
            var mined = GameFixture.Field<Action<GameEvent>>(game.Get<MineMap>("map"), "GameEventOccurred");
            // Two different minerals are enough, as the second test checks.
            mined(new MineralMined("Iron"));
            mined(new MineralMined("Copper"));

            // What the next start reads from InternalSettings.bin.
            string folder = game.Get<string>("gameWindowsWorkingDirectory");
            // A new SettingsManager on each call, so the check reads the file as it is at that
            // moment.
            Func<bool> earned = () => new SettingsManager(BuildPlatform.PCDemo, folder).DeserializeSettings()
                .AchievementsData.Achievements[GameAchievement.AllMineralsMined];
            Assert.True(earned());

            // Title menu, Options, then Save Settings And Return (the menu wraps up to it).
            MenuDriver.Press(game, Keys.Escape);
            MenuDriver.Choose(game, "Options");
            MenuDriver.Press(game, Keys.Up, Keys.Enter);
            Assert.True(earned());
        }

        [Fact]
        public void AllMineralsMinedFiresOnlyWhenASecondDistinctMineralIsMined()
        {
            var manager = new AchievementManager(new SettingsHelper().NewAchievementsData());
            int fired = 0;
            manager.AchievementOccurred += gameEvent => fired++;
            // The handler is non-public, so it is invoked through reflection; no map feeds this
            // manager.
            MethodInfo occurred = typeof(AchievementManager).GetMethod("GameEventOccurred", BindingFlags.NonPublic | BindingFlags.Instance);

            occurred.Invoke(manager, new object[] { new MineralMined("Iron") });
            occurred.Invoke(manager, new object[] { new MineralMined("Iron") });
            // Mining the same mineral twice counts as one distinct mineral, so nothing fires.
            Assert.Equal(0, fired);

            occurred.Invoke(manager, new object[] { new MineralMined("Copper") });
            Assert.Equal(1, fired);
            Assert.True(manager.GetAchievementsData().Achievements[GameAchievement.AllMineralsMined]);
        }
    }
}
