/*
 * Nine map directions: the four sides, the four diagonals and the center.
 */
namespace TunnelLords.Map
{
    public enum Directions { North, South, East, West, Center, NorthEast, NorthWest, SouthWest, SouthEast };
}
