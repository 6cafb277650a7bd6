/*
 * Turns a save's bytes back into DrillshipGameSaveData. A save is a plain overview followed by the
 * body, and the body is gzip-compressed only in saves loaded by file name while FilesCompressed is
 * set. load reads the overview, copies the remaining bytes into memory, decompresses them when
 * needed and then reads the body from that copy. Every read helper reads through the shared reader
 * field, which each entry point first points at its stream. Each helper reads its fields in
 * exactly the order GameSaver writes them.
 */
using System.Collections.Generic;
using System.IO;
using GameUtilities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using TunnelLordsData;

namespace TunnelLords.Persistence
{
    /// <summary>
    /// Reads a save written by GameSaver; a missing, truncated or corrupt file throws.
    /// </summary>
    class GameLoader
    {
        private readonly ContentManager content;
        private readonly GZipHelper gZipHelper = new GZipHelper();
        /// <summary>
        /// Replaced by each using below; the read helpers work only while one of those is open.
        /// </summary>
        private GameBinaryReader reader;

        public GameLoader(ContentManager content)
        {
            this.content = content;
        }

        /// <summary>
        /// Whether saves loaded by file name have compressed data; container saves are plain.
        /// </summary>
        public bool FilesCompressed { get; set; }

        public DrillshipGameSaveData Load(string fileName)
        {
            using (Stream stream = File.OpenRead(fileName))
            {
                // FilesCompressed must match the CompressFileOnWindows setting the file was saved
                // with, or the body bytes are misread.
                return load(stream, FilesCompressed);
            }
        }

        public DrillshipGameSaveData Load(string fileName, StorageContainer container)
        {
            using (Stream stream = container.OpenFile(fileName, FileMode.Open))
            {
                // Plain, because GameSaver never compresses container saves.
                return load(stream, false);
            }
        }

        /// <summary>
        /// Reads only the overview at the start of a save, for the slot list.
        /// </summary>
        public DrillshipSaveOverview LoadOverview(Stream stream)
        {
            // Disposing the reader also closes the caller's stream.
            using (reader = new GameBinaryReader(stream))
            {
                return readOverview();
            }
        }

        private DrillshipGameSaveData load(Stream stream, bool compressed)
        {
            DrillshipSaveOverview overview;
            var body = new MemoryStream();
            using (reader = new GameBinaryReader(stream))
            {
                overview = readOverview();
                // GameSaver writes the body as raw bytes with no length prefix, so the body is
                // every byte from here to the end of the stream.
                stream.CopyTo(body);
            }

            if (compressed)
            {
                // The decompressed stream is new and already at position 0.
                body = new MemoryStream(gZipHelper.Decompress(body.ToArray()));
            }

            // The plain path needs this rewind, because CopyTo left the position at the end of
            // body.
            body.Position = 0;
            using (reader = new GameBinaryReader(body))
            {
                DrillshipGameSaveData data = readBody();
                // The body holds no overview, so the one read first is attached here.
                data.MiningSaveOverview = overview;
                return data;
            }
        }

        private DrillshipSaveOverview readOverview()
        {
            // Initializers run top to bottom, so their order is the file layout; reordering them
            // misreads every later field.
            return new DrillshipSaveOverview
            {
                MinerName = reader.ReadString(),
                MaxDepth = reader.ReadInt32(),
                Money = reader.ReadInt32(),
                SaveDate = reader.ReadString()
            };
        }

        /// <summary>
        /// Reads the fields in the order GameSaver writes them.
        /// </summary>
        private DrillshipGameSaveData readBody()
        {
            // Tiles are saved as names and looked up here. A name missing from the dictionary
            // throws KeyNotFoundException, and tiles with the same name share one TileData object.
            var tileDataDic = content.Load<Dictionary<string, TileData>>("TileData");

            // The Point's arguments are evaluated left to right, which gives X then Y as saved.
            // ReadList reads a count, then that many items: a count of 3 followed by three names
            // gives a three-element Tiles array.
            return new DrillshipGameSaveData
            {
                DrillshipData = readDrillship(),
                Location = new Point(reader.ReadInt32(), reader.ReadInt32()),
                SaveDate = reader.ReadString(),
                Tiles = reader.ReadList(() => tileDataDic[reader.ReadString()]).ToArray(),
                CompletedTasks = reader.ReadList(reader.ReadString),
                // New TaskData objects, since TaskManager resets the ones cached by the content.
                OpenTasks = reader.ReadDicWithStringKey(reader.ReadString, readTask),
                CompletedBulletins = reader.ReadList(reader.ReadString)
            };
        }

        /// <summary>
        /// This must match writeDrillship field for field: the three multipliers are 4-byte floats
        /// and the other numbers are 4-byte ints.
        /// </summary>
        private DrillshipData readDrillship()
        {
            return new DrillshipData
            {
                MaxHealth = reader.ReadInt32(),
                CurrentHealth = reader.ReadInt32(),
                MaxFuel = reader.ReadInt32(),
                CurrentFuel = reader.ReadInt32(),
                MaxCargoAmount = reader.ReadInt32(),
                Money = reader.ReadInt32(),
                MaxPressure = reader.ReadInt32(),
                MaxTemperature = reader.ReadInt32(),
                HullName = reader.ReadString(),
                FuelTankName = reader.ReadString(),
                CargoHoldName = reader.ReadString(),
                RadiatorName = reader.ReadString(),
                RepairPurchaseMultiplier = reader.ReadSingle(),
                FuelPurhcaseMultiplier = reader.ReadSingle(),
                CoolingMultiplier = reader.ReadSingle(),
                AvailableUpgradeTier = reader.ReadInt32(),
                MaxDepth = reader.ReadInt32(),
                Minerals = reader.ReadDicWithStringKey(reader.ReadString, reader.ReadInt32),
                MineralNamesInOrder = reader.ReadList(reader.ReadString).ToArray()
            };
        }

        /// <summary>
        /// Mirrors writeTask in GameSaver; the task gets no Key here, since its OpenTasks key
        /// identifies it.
        /// </summary>
        private TaskData readTask()
        {
            return new TaskData
            {
                Title = reader.ReadString(),
                TileName = reader.ReadString(),
                Repeats = reader.ReadBoolean(),
                TaskRequirements = reader.ReadList(() => new TaskRequirement
                {
                    Key = reader.ReadString(),
                    RequiredAmount = reader.ReadInt32(),
                    CompletedAmount = reader.ReadInt32()
                }).ToArray(),
                Prereqs = reader.ReadList(reader.ReadString).ToArray(),
                Text = reader.ReadString()
            };
        }
    }
}
