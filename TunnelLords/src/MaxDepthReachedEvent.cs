/*
 * Marker game event with no data; AchievementManager matches it by type for MaxDepthReached.
 */
using GameUtilities;

namespace TunnelLords
{
    class MaxDepthReachedEvent : GameEvent
    {
    }
}
