/*
 * An upgrade entry that adds a float CoolingRateBoost to UpgradeData.
 */
namespace TunnelLordsData.DrillshipUpgrades
{
    public class RadiatorData : UpgradeData
    {
        public float CoolingRateBoost { get; set; }
    }
}
