using GameUtilities;
using Microsoft.Xna.Framework;
using TunnelLords.Drillship;
using TunnelLordsData;

namespace TunnelLords.Map
{
    /// <summary>
    /// Input and neighbour directions; Center means no direction input.
    /// </summary>
    public enum Directions { North, South, East, West, Center, NorthEast, NorthWest, SouthWest, SouthEast };
}

namespace TunnelLords
{
    /// <summary>
    /// Which screen dimension drives scaling.
    /// </summary>
    public enum ScaleDirection
    {
        ScaleByWidth,
        ScaleByHeight
    };
}
