using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using TunnelLordsData;

namespace TunnelLords.Persistence
{
    /// <summary>
    /// Bundles the game's state into save data, with the overview the save slots show.
    /// </summary>
    class SavedGameBuilder
    {
        public DrillshipGameSaveData BuildSavedGame(DrillshipData drillshipData, TileData[] tiles, Point location,
            List<string> completedTasks, Dictionary<string, TaskData> openTasks, List<string> completedBulletins)
        {
            // ASCII only, so the slot's font can show every character.
            string saveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);

            return new DrillshipGameSaveData
            {
                // The PC has no gamer tag, so the miner is named after the user.
                MiningSaveOverview = new DrillshipSaveOverview
                {
                    MinerName = Environment.UserName,
                    MaxDepth = drillshipData.MaxDepth,
                    Money = drillshipData.Money,
                    SaveDate = saveDate
                },
                DrillshipData = drillshipData,
                Tiles = tiles,
                Location = location,
                CompletedTasks = completedTasks,
                OpenTasks = openTasks,
                CompletedBulletins = completedBulletins,
                SaveDate = saveDate
            };
        }
    }
}
