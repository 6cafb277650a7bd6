/*
 * Summarises a save slot by miner name, max depth, money and date.
 */
using System;

namespace TunnelLordsData
{
    public class DrillshipSaveOverview
    {
        /// <summary>
        /// Builds a placeholder whose name and date are fixed text and whose depth and money are
        /// both 0.
        /// </summary>
        public static DrillshipSaveOverview CreateBlankOverview()
        {
            return new DrillshipSaveOverview()
            {
                MinerName = "NO DATA",
                MaxDepth = 0,
                Money = 0,
                SaveDate = "------"
            };
        }

        public String MinerName { get; set; }

        public int MaxDepth { get; set; }

        public int Money { get; set; }

        public String SaveDate { get; set; }
    }
}
