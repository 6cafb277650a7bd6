/*
 * Sorts DrillshipState values into the groups the drillship code tests: drilling down, any
 * drilling, moving horizontally, and travelling left or right. Travelling covers both moving and
 * sideways drilling, while IsMovingHorizontally leaves drilling out. Each method is a plain
 * equality test, so a new state belongs to none of these groups until it is added here.
 */
namespace TunnelLords.Drillship
{
    public static class MinerStateExtensions
    {
        public static bool IsDrillingDown(this DrillshipState drillshipState)
        {
            return ((drillshipState == DrillshipState.DrillingDownFacingLeft) ||
                (drillshipState == DrillshipState.DrillingDownFacingRight));
        }

        public static bool IsDrilling(this DrillshipState drillshipState)
        {
            return ((drillshipState == DrillshipState.DrillingDownFacingLeft) ||
                (drillshipState == DrillshipState.DrillingDownFacingRight) ||
                (drillshipState == DrillshipState.DrillingLeft) ||
                (drillshipState == DrillshipState.DrillingRight));
        }

        public static bool IsMovingHorizontally(this DrillshipState drillshipState)
        {
            return ((drillshipState == DrillshipState.MovingLeft) ||
                (drillshipState == DrillshipState.MovingRight));
        }

        public static bool IsTravellingLeft(this DrillshipState drillshipState)
        {
            return ((drillshipState == DrillshipState.MovingLeft) ||
                (drillshipState == DrillshipState.DrillingLeft));
        }

        public static bool IsTravellingRight(this DrillshipState drillshipState)
        {
            return ((drillshipState == DrillshipState.MovingRight) ||
                (drillshipState == DrillshipState.DrillingRight));
        }
    }
}
