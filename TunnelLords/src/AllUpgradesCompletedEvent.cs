/*
 * Marker game event with no data, matched by type in AchievementManager for UpgradesMaxed.
 */
using GameUtilities;

namespace TunnelLords
{
    class AllUpgradesCompletedEvent : GameEvent
    {
    }
}
