/*
 * Bundles one save: its summary overview, the drillship state, every tile, the keys of completed
 * bulletins and tasks, open tasks keyed by string, an XNA Point location and a date string.
 */
using System;

using Microsoft.Xna.Framework;

namespace TunnelLordsData
{
    public class DrillshipGameSaveData
    {
        public DrillshipSaveOverview MiningSaveOverview { get; set; }

        public DrillshipData DrillshipData { get; set; }

        public TileData[] Tiles { get; set; }

        public System.Collections.Generic.List<String> CompletedBulletins { get; set; }

        public System.Collections.Generic.List<String> CompletedTasks { get; set; }

        public System.Collections.Generic.Dictionary<String, TaskData> OpenTasks { get; set; }

        public Point Location { get; set; }

        public String SaveDate { get; set; }
    }
}
