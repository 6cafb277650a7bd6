/*
 * The six achievements that AchievementsData maps to true or false.
 */
namespace TunnelLordsData
{
    public enum GameAchievement
    {
        MaxDepthReached, FirstBulletinCompleted, FirstUpgradePurchased, UpgradesMaxed, AllMineralsMined, RocketLaunched
    }
}
