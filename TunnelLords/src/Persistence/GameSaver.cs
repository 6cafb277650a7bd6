using System;
using System.IO;
using GameUtilities;
using Microsoft.Xna.Framework.Storage;
using TunnelLordsData;

namespace TunnelLords.Persistence
{
    /// <summary>
    /// Writes a save: the slot overview first, then the rest of the data, which GameLoader reads back.
    /// </summary>
    class GameSaver
    {
        private readonly GZipHelper gZipHelper = new GZipHelper();
        private GameBinaryWriter writer;

        /// <summary>
        /// Compresses the data after the overview in saves written by file name; container saves
        /// stay plain.
        /// </summary>
        public bool CompressFileOnWindows { get; set; }

        /// <summary>
        /// Overwrites the file; nothing is written if the data cannot be.
        /// </summary>
        public void Save(int slot, DrillshipGameSaveData data, string fileName)
        {
            File.WriteAllBytes(fileName, toBytes(data, CompressFileOnWindows));
        }

        public void Save(int slot, DrillshipGameSaveData data, string fileName, StorageContainer container)
        {
            byte[] bytes = toBytes(data, false);
            using (Stream stream = container.CreateFile(fileName))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        private byte[] toBytes(DrillshipGameSaveData data, bool compress)
        {
            byte[] body = write(() => writeBody(data));
            if (compress)
            {
                body = gZipHelper.Compress(body);
            }

            // The overview stays plain, so the slot list can read it without the rest.
            return write(() =>
            {
                writeOverview(data.MiningSaveOverview);
                writer.Write(body);
            });
        }

        private byte[] write(Action writeData)
        {
            using (var stream = new MemoryStream())
            {
                using (writer = new GameBinaryWriter(stream))
                {
                    writeData();
                }

                return stream.ToArray();
            }
        }

        private void writeOverview(DrillshipSaveOverview overview)
        {
            writer.Write(overview.MinerName);
            writer.Write(overview.MaxDepth);
            writer.Write(overview.Money);
            writer.Write(overview.SaveDate);
        }

        /// <summary>
        /// Order matters: GameLoader reads the same fields in the same order.
        /// </summary>
        private void writeBody(DrillshipGameSaveData data)
        {
            writeDrillship(data.DrillshipData);
            writer.Write(data.Location.X);
            writer.Write(data.Location.Y);
            writer.Write(data.SaveDate);
            // Tiles are stored by name; the loader finds their data in the content again.
            writer.WriteList(data.Tiles, tile => writer.Write(tile.Name));
            writer.WriteList(data.CompletedTasks, writer.Write);
            writer.WriteDictionary(data.OpenTasks, writer.Write, writeTask);
            writer.WriteList(data.CompletedBulletins, writer.Write);
        }

        private void writeDrillship(DrillshipData drillship)
        {
            writer.Write(drillship.MaxHealth);
            writer.Write(drillship.CurrentHealth);
            writer.Write(drillship.MaxFuel);
            writer.Write(drillship.CurrentFuel);
            writer.Write(drillship.MaxCargoAmount);
            writer.Write(drillship.Money);
            writer.Write(drillship.MaxPressure);
            writer.Write(drillship.MaxTemperature);
            writer.Write(drillship.HullName);
            writer.Write(drillship.FuelTankName);
            writer.Write(drillship.CargoHoldName);
            writer.Write(drillship.RadiatorName);
            writer.Write(drillship.RepairPurchaseMultiplier);
            writer.Write(drillship.FuelPurhcaseMultiplier);
            writer.Write(drillship.CoolingMultiplier);
            writer.Write(drillship.AvailableUpgradeTier);
            writer.Write(drillship.MaxDepth);
            writer.WriteDictionary(drillship.Minerals, writer.Write, writer.Write);
            writer.WriteList(drillship.MineralNamesInOrder, writer.Write);
        }

        /// <summary>
        /// The whole task is stored, progress included; its Key is the dictionary key.
        /// </summary>
        private void writeTask(TaskData task)
        {
            writer.Write(task.Title);
            writer.Write(task.TileName);
            writer.Write(task.Repeats);
            writer.WriteList(task.TaskRequirements, requirement =>
            {
                writer.Write(requirement.Key);
                writer.Write(requirement.RequiredAmount);
                writer.Write(requirement.CompletedAmount);
            });
            writer.WriteList(task.Prereqs, writer.Write);
            writer.Write(task.Text);
        }
    }
}
