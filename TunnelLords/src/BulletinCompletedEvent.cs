/*
 * Marker game event with no data; AchievementManager matches it by type for
 * FirstBulletinCompleted.
 */
using GameUtilities;

namespace TunnelLords
{
    class BulletinCompletedEvent : GameEvent
    {
    }
}
