/*
 * An upgrade entry that adds health and temperature caps to UpgradeData.
 */
namespace TunnelLordsData.DrillshipUpgrades
{
    public class HullData : UpgradeData
    {
        public int MaxHealth { get; set; }

        public int MaxTemperature { get; set; }
    }
}
