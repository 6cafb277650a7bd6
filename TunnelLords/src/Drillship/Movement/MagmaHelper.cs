/*
 * Maps a drilling state to the direction being drilled: DrillingLeft gives West, DrillingRight
 * gives East, and every other state gives South. It holds the LocalAreaHelper it was given at
 * construction.
 */
using TunnelLords.Map;


namespace TunnelLords.Drillship.Movement
{
    /// <summary>
    /// Helps determine magma interaction.
    /// </summary>
    class MagmaHelper
    {
        readonly LocalAreaHelper localAreaHelper;

        public MagmaHelper(LocalAreaHelper localAreaHelper)
        {
            this.localAreaHelper = localAreaHelper;
        }

        Directions findDirectionDrilling(DrillshipState drillshipState)
        {
            if (drillshipState == DrillshipState.DrillingLeft)
            {
                return Directions.West;
            }
            if (drillshipState == DrillshipState.DrillingRight)
            {
                return Directions.East;
            }
            return Directions.South;
        }
    }
}
