/*
 * Game event carrying the UpgradeData that was bought; AchievementManager matches its type for
 * FirstUpgradePurchased.
 */
namespace TunnelLords
{
    class UpgradePurchasedEvent : GameUtilities.GameEvent
    {
        public TunnelLordsData.DrillshipUpgrades.UpgradeData UpgradeData { get; private set; }

        public UpgradePurchasedEvent(TunnelLordsData.DrillshipUpgrades.UpgradeData upgradeData)
        {
            this.UpgradeData = upgradeData;
        }
    }
}
