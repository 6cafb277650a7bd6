/*
 * Lists the build targets, including demo builds and a PC build that simulates Xbox 360.
 */
namespace TunnelLords
{
    public enum BuildPlatform
    {
        Xbox360,
        Steam,
        SteamDemo,
        PCDemo,
        PC,
        PCSimulateXbox360
    }
}
