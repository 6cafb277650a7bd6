/*
 * Eight drillship states: facing, moving or drilling left or right, and drilling down while facing
 * left or right.
 */
namespace TunnelLords.Drillship
{
    public enum DrillshipState       
    {
	    FacingLeft,
        FacingRight,
        DrillingLeft,
        DrillingRight,
        DrillingDownFacingLeft,
        DrillingDownFacingRight,
	    MovingLeft,
	    MovingRight
    }   
}
