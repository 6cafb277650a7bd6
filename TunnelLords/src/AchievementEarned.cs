/*
 * Game event that carries which GameAchievement was earned; AchievementManager raises it through
 * AchievementOccurred.
 */
using GameUtilities;
using TunnelLordsData;

namespace TunnelLords
{
    class AchievementEarned : GameEvent
    {
        public GameAchievement GameAchievement { get; private set; }

        public AchievementEarned(GameAchievement gameAchievement)
        {
            GameAchievement = gameAchievement;
        }
    }
}
