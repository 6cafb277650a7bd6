/*
 * Marker game event with no data; AchievementManager matches it by type for RocketLaunched.
 */
using GameUtilities;

namespace TunnelLords
{
    class RocketLaunchedEvent : GameEvent
    {
    }
}
