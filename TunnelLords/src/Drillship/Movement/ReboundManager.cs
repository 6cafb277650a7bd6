/*
 * Declares ReboundManager, a class with no members or state.
 */
using GameUtilities.Input;
using TunnelLords.Map;


namespace TunnelLords.Drillship.Movement
{
    class ReboundManager
    {
    }
}
