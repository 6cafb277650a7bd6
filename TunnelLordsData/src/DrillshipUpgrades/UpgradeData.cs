/*
 * Base for every upgrade entry: a name, a cost and a tech level.
 */
using System;

namespace TunnelLordsData.DrillshipUpgrades
{
    public class UpgradeData
    {
        public String Name { get; set; }

        public int Cost { get; set; }

        public int TechLevel { get; set; }
    }
}
