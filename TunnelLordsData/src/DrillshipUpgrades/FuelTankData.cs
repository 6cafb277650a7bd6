/*
 * An upgrade entry that adds MaxFuel to UpgradeData's shared fields.
 */
namespace TunnelLordsData.DrillshipUpgrades
{
    public class FuelTankData : UpgradeData
    {
        public int MaxFuel { get; set; }
    }
}
