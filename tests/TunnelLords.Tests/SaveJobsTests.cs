/*
 * End-to-end tests that drive the running game through GameFixture's key presses and read its
 * private fields by name. The fixture is shared within each class. The save test starts a game and
 * changes money, cargo, a tile and a task's progress. It saves at the house, starts a different
 * game, loads slot 1 and compares. It then cuts the file in half to raise the load warning, and
 * deletes the slot from the load screen. The settings test mutes music in the options and saves,
 * then reads the settings file the way startup does.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TunnelLords.Drillship;
using TunnelLords.Map;
using TunnelLords.Menus;
using TunnelLords.Screens;
using TunnelLords.Settings;
using TunnelLordsData;
using Xunit;

namespace TunnelLords.Tests
{
    public class SaveJobsTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public SaveJobsTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void SaveAtTheHouseLoadsBackAndTheLoadScreenWarnsAndDeletes()
        {
            // Controller select, Start New Game; at the house Enter first shows the queued bulletin,
            // whose first Enter may only finish its typing.
            game.PressEach(120, Keys.Enter, Keys.Enter, Keys.Enter);
            // At most two extra Enters are pressed, so a menu that never closes cannot loop
            // forever; the asserts below fail instead.
            for (int i = 0; i < 2 && game.Get<GameState>("gameState") != GameState.Map; i++)
            {
                game.PressEach(120, Keys.Enter);
            }

            var ship = game.Get<DrillshipStateInfo>("drillshipStateInfo");
            var map = game.Get<MineMap>("map");
            // A new game starts with $250, so after 250 - 200 the load check expects $50.
            ship.ChangeMoney(-200);
            ship.AddMineral("Copper");
            // Changing the tile two rows below the ship makes the saved map differ from any
            // freshly generated one.
            map.ChangeTile("EmptyAllAround", new Point(5, map.CurrentLocation.Y + 2));
            // The Signpost tile is only used to get a task from TaskManager. Its first requirement
            // is set to 100 so the load can be checked to restore that progress.
            var signpost = new Tile(game.Game.Content.Load<Dictionary<string, TileData>>("TileData")["Signpost"], game.Game.Content);
            TaskData task = game.Get<TaskManager>("taskManager").GetTask(new List<Tile> { signpost });
            task.TaskRequirements[0].CompletedAmount = 100;
            // Tile names are captured before saving, so they can be compared after the reload.
            string[] tiles = map.PrepareSaveData().Select(t => t.Name).ToArray();
            game.PressEach(120, Keys.Enter, Keys.Enter);
            // The two Enters at the house write slot 1, which is Save1.sav in the game's working
            // directory.
            string file = Path.Combine(game.Get<string>("gameWindowsWorkingDirectory"), "Save1.sav");
            Assert.True(File.Exists(file));

            // Title menu, Start New Game (a new random map), title menu, Load Game, slot 1.
            game.PressEach(120, Keys.Escape, Keys.Down, Keys.Enter, Keys.Escape, Keys.Down, Keys.Down, Keys.Enter, Keys.Enter);
            ship = game.Get<DrillshipStateInfo>("drillshipStateInfo");
            Assert.Equal(new[] { 50, 1 }, new[] { ship.Money, ship.MineralAmount("Copper") });
            // map still refers to the object read before the save, and after loading its tiles
            // match the snapshot rather than the new random map.
            Assert.Equal(tiles, map.PrepareSaveData().Select(t => t.Name).ToArray());
            Assert.Equal(100, game.Get<TaskManager>("taskManager").GetOpenTasks[task.Key].TaskRequirements[0].CompletedAmount);
            Assert.Contains("Welcome", game.Get<BulletinManager>("bulletinManager").GetCompletedBulletinNames());

            byte[] bytes = File.ReadAllBytes(file);
            // The file is cut in half, so loading slot 1 again fails and the load screen shows its
            // warning.
            File.WriteAllBytes(file, bytes[..(bytes.Length / 2)]);
            game.PressEach(120, Keys.Escape, Keys.Down, Keys.Down, Keys.Enter, Keys.Enter);
            var loadScreen = GameFixture.Field<LoadScreen>(game.Get<MainMenuController>("mainMenuController"), "loadScreen");
            Assert.True(loadScreen.WarningScreenActive);
            game.PressEach(120, Keys.Enter);
            // Dismissing the warning leaves the game loaded earlier still on the map.
            Assert.True(map.IsMapLoaded);

            // Load Game (still highlighted) again; X asks, Delete removes the file and blanks the
            // slot, then X on the blank slot opens no box.
            var menu = GameFixture.Field<SaveGameMenu>(loadScreen, "menu");
            var deleteBox = GameFixture.Field<Screen>(loadScreen, "pcDeleteMessageBox");
            // Enter reopens the load screen on slot 1, and X opens the delete box because the slot
            // has a file.
            game.PressEach(120, Keys.Enter, Keys.X);
            Assert.False(deleteBox.IsHidden);
            game.PressEach(120, Keys.Enter);
            Assert.False(File.Exists(file));
            // After the delete, the highlighted slot item is inactive, which is how a blank slot
            // shows.
            Assert.False(menu.GetHighlightedItem.IsActive);
            game.PressEach(120, Keys.X);
            // The box staying hidden shows that X on an empty slot asks nothing.
            Assert.True(deleteBox.IsHidden);
        }
    }

    public class SettingsJobTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture game;

        public SettingsJobTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void OptionsSavedSettingsAreReadAtTheNextStart()
        {
            // Options, Music, Save Settings And Return.
            game.PressEach(120, Keys.Enter, Keys.Down, Keys.Down, Keys.Down, Keys.Enter, Keys.Down, Keys.Down, Keys.Enter);
            // Enumerable.Repeat builds the six Downs. The settings are written to disk here,
            // before the assert reads them back with DeserializeSettings.
            game.PressEach(120, Enumerable.Repeat(Keys.Down, 6).Append(Keys.Enter).ToArray());

            // What the game's constructor reads.
            Assert.True(game.Get<SettingsManager>("settingsManager").DeserializeSettings().MusicData.Muted);
        }
    }
}
