/*
 * Two scaling modes, NoClipping and Clipping, with default values 0 and 1.
 */
namespace TunnelLords
{
    public enum ScaleType { NoClipping, Clipping };
}
