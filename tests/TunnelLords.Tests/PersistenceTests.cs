/*
 * Tests that save and load games and internal settings in a temporary folder, with content served
 * from an in-memory dictionary so no graphics device is needed. buildSave assembles one save
 * through SavedGameBuilder. The tests write it with GameSaver, then read it back either as slot
 * overviews from BuildSavedGameMenu or in full through GameLoader. A cut-short file is then
 * checked to throw. Slot file names come only from BuildOverviewsNoGuide's out parameter, so a
 * menu is built before anything is saved into a slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameUtilities.XnaStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Persistence;
using TunnelLords.Settings;
using TunnelLordsData;
using Xunit;

namespace TunnelLords.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own folder from the
    /// constructor, and Dispose removes that folder afterwards.
    /// </summary>
    public class PersistenceTests : IDisposable
    {
        /// <summary>
        /// Content without a GraphicsDevice: the tile data, and a body font whose line spacing of
        /// 20 makes slots 103 high, so 5 fit.
        /// </summary>
        private class TestContent : ContentManager
        {
            /// <summary>
            /// Asset names map to ready-made objects. Load casts the stored object to T, so an
            /// unknown name throws KeyNotFoundException and a wrong type throws
            /// InvalidCastException.
            /// </summary>
            private readonly Dictionary<string, object> assets;

            public TestContent(Dictionary<string, object> assets)
                : base(new GameServiceContainer())
            {
                this.assets = assets;
            }

            public override T Load<T>(string assetName)
            {
                return (T)assets[assetName];
            }
        }

        /// <summary>
        /// The Guid makes the folder name unique, so tests running at the same time never share
        /// save files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "TunnelLordsTests" + Guid.NewGuid());
        /// <summary>
        /// buildSave passes these same TileData instances into the save, so the round-trip test can
        /// compare tiles against them.
        /// </summary>
        private readonly Dictionary<string, TileData> tileData = new Dictionary<string, TileData>
        {
            { "Dirt", new TileData { Name = "Dirt" } },
            { "Empty", new TileData { Name = "Empty" } }
        };
        private readonly ContentManager content;

        public PersistenceTests()
        {
            Directory.CreateDirectory(folder);
            // The arguments are a null texture, empty glyph, cropping and character lists, line
            // spacing 20, spacing 0, empty kerning and no default character.
            var bodyFont = new SpriteFont(null, new List<Rectangle>(), new List<Rectangle>(), new List<char>(), 20, 0,
                new List<Vector3>(), null);
            // The two keys are the asset names the code under test asks for; any other name
            // throws.
            content = new TestContent(new Dictionary<string, object> { { "TileData", tileData }, { "Fonts/BodyFont", bodyFont } });
        }

        public void Dispose()
        {
            // The recursive delete also removes every slot file a test wrote.
            Directory.Delete(folder, true);
        }

        private DrillshipGameSaveData buildSave()
        {
            var drillship = new DrillshipData
            {
                Money = 1234, MaxDepth = 56, CurrentFuel = 78, CurrentHealth = 90, HullName = "Steel", FuelTankName = "Rigid",
                CargoHoldName = "Large", RadiatorName = "Air", FuelPurhcaseMultiplier = 0.5f,
                Minerals = new Dictionary<string, int> { { "Iron", 2 } }, MineralNamesInOrder = new[] { "Iron", "Iron" }
            };
            var task = new TaskData
            {
                Key = "FindGold", Title = "Find gold", TileName = "Dirt", Prereqs = new string[0], Text = "Dig.",
                TaskRequirements = new[] { new TaskRequirement { Key = "Gold", RequiredAmount = 3, CompletedAmount = 2 } }
            };

            // These arguments fill the fields the load test compares: the location (3, 9), one
            // completed task, the open FindGold task and one completed bulletin.
            return new SavedGameBuilder().BuildSavedGame(drillship, new[] { tileData["Dirt"], tileData["Empty"] }, new Point(3, 9),
                new List<string> { "BuildRocket" }, new Dictionary<string, TaskData> { { "FindGold", task } },
                new List<string> { "Welcome" });
        }

        [Fact]
        public void SaveWritesTheSlotFileAndTheSlotListShowsItsOverview()
        {
            string[] fileNames;
            // Saving mode is used here only to get the slot file names; the returned overviews are
            // dropped.
            new BuildSavedGameMenu(content, folder).BuildOverviewsNoGuide(PersistenceType.Saving, out fileNames);
            // Saving to slot 1 with fileNames[1] fills the second slot and leaves slot 0 empty.
            new GameSaver { CompressFileOnWindows = true }.Save(1, buildSave(), fileNames[1]);

            DrillshipSaveOverview[] overviews =
                new BuildSavedGameMenu(content, folder).BuildOverviewsNoGuide(PersistenceType.Loading, out fileNames);

            // Five slots, matching the 103-high slots the test font gives.
            Assert.Equal(5, overviews.Length);
            Assert.Null(overviews[0]);
            // The miner name comes from the user account, not from anything in buildSave.
            Assert.Equal(Environment.UserName, overviews[1].MinerName);
            Assert.Equal(1234, overviews[1].Money);
            Assert.Equal(56, overviews[1].MaxDepth);
            Assert.Equal(folder, Path.GetDirectoryName(fileNames[1]));
            Assert.True(File.Exists(fileNames[1]));
        }

        [Fact]
        public void LoadReadsBackTheSaveAndACorruptFileThrows()
        {
            string fileName = Path.Combine(folder, "Save1.sav");
            DrillshipGameSaveData saved = buildSave();
            // The file goes to a path the test picks, and the loader below is set to read
            // compressed files to match the saver.
            new GameSaver { CompressFileOnWindows = true }.Save(0, saved, fileName);
            var loader = new GameLoader(content) { FilesCompressed = true };

            DrillshipGameSaveData loaded = loader.Load(fileName);

            // Boxing the values into object arrays lets one assert compare five fields; 0.5f is
            // compared with float equality.
            Assert.Equal(new object[] { 1234, 78, 90, "Large", 0.5f }, new object[] { loaded.DrillshipData.Money,
                loaded.DrillshipData.CurrentFuel, loaded.DrillshipData.CurrentHealth, loaded.DrillshipData.CargoHoldName,
                loaded.DrillshipData.FuelPurhcaseMultiplier });
            Assert.Equal(saved.DrillshipData.Minerals, loaded.DrillshipData.Minerals);
            Assert.Equal(saved.DrillshipData.MineralNamesInOrder, loaded.DrillshipData.MineralNamesInOrder);
            Assert.Equal(new Point(3, 9), loaded.Location);
            Assert.Equal(saved.Tiles, loaded.Tiles);
            Assert.Equal(saved.CompletedTasks, loaded.CompletedTasks);
            Assert.Equal(saved.CompletedBulletins, loaded.CompletedBulletins);
            TaskData task = loaded.OpenTasks["FindGold"];
            // NotSame shows the task was rebuilt from the file rather than handed back as the
            // saved object.
            Assert.NotSame(saved.OpenTasks["FindGold"], task);
            Assert.Equal("Dirt", task.TileName);
            Assert.Equal(2, task.TaskRequirements[0].CompletedAmount);

            byte[] bytes = File.ReadAllBytes(fileName);
            // The range keeps only the first half of the bytes. Any exception type passes the
            // assert.
            File.WriteAllBytes(fileName, bytes[..(bytes.Length / 2)]);
            Assert.ThrowsAny<Exception>(() => loader.Load(fileName));
        }

        [Fact]
        public void DeletedSlotShowsBlank()
        {
            var menu = new BuildSavedGameMenu(content, folder);
            string[] fileNames;
            menu.BuildOverviewsNoGuide(PersistenceType.Loading, out fileNames);
            // This saver keeps the default compression setting, and slot 0's overview is still
            // read back.
            new GameSaver().Save(0, buildSave(), fileNames[0]);
            Assert.NotNull(menu.BuildOverviewsNoGuide(PersistenceType.Loading, out fileNames)[0]);

            // PersistenceScreen's delete box deletes the slot's file.
            File.Delete(fileNames[0]);

            // The same menu instance rereads the folder on each call, so the deleted file now
            // gives a null slot.
            Assert.Null(menu.BuildOverviewsNoGuide(PersistenceType.Loading, out fileNames)[0]);
        }

        [Fact]
        public void InternalSettingsRoundTripAndTruncatedFileThrows()
        {
            string path = Path.Combine(folder, "InternalSettings.bin");
            var achievements = new AchievementsData
            {
                Achievements = new Dictionary<GameAchievement, bool>
                {
                    { GameAchievement.RocketLaunched, true }, { GameAchievement.MaxDepthReached, false }
                },
                MinedMinerals = new List<string> { "Iron", "Gold" }
            };
            // The saver takes the whole SettingsData, while the loader returns only its
            // AchievementsData.
            new PCInternalSettingsSaver().Save(path, new SettingsData { AchievementsData = achievements });

            AchievementsData loaded = new PCInternalSettingsLoader().Load(path);

            Assert.Equal(achievements.Achievements, loaded.Achievements);
            Assert.Equal(achievements.MinedMinerals, loaded.MinedMinerals);

            // The loader catches a failed dictionary read, but not the list's after it.
            byte[] bytes = File.ReadAllBytes(path);
            // Dropping the last byte cuts only the end of the mined-mineral list, so the read
            // fails after the dictionary has loaded.
            File.WriteAllBytes(path, bytes[..(bytes.Length - 1)]);
            Assert.Throws<EndOfStreamException>(() => new PCInternalSettingsLoader().Load(path));
        }
    }
}
