/*
 * An upgrade entry that adds HoldSpace to UpgradeData's shared fields.
 */
namespace TunnelLordsData.DrillshipUpgrades
{
    public class CargoHoldData : UpgradeData
    {
        public int HoldSpace { get; set; }
    }
}
