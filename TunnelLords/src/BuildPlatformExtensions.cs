/*
 * Extension methods that group BuildPlatform values into capabilities, each true for exactly two
 * platforms. MainMenuController uses them to decide demo mode and whether the Xbox 360 Guide may
 * be queried.
 */
namespace TunnelLords
{
    public static class BuildPlatformExtensions
    {
        public static bool AlwaysDemoMode(this BuildPlatform buildPlatform)
        {
            return buildPlatform == BuildPlatform.PCDemo || buildPlatform == BuildPlatform.SteamDemo;
        }

        public static bool Xbox360GuideAvailable(this BuildPlatform buildPlatform)
        {
            // PCSimulateXbox360 is included, so the Guide checks also run on that PC build.
            return buildPlatform == BuildPlatform.Xbox360 || buildPlatform == BuildPlatform.PCSimulateXbox360;
        }

        public static bool SteamworksAvailable(this BuildPlatform buildPlatform)
        {
            return buildPlatform == BuildPlatform.Steam || buildPlatform == BuildPlatform.SteamDemo;
        }

        public static bool GenericPC(this BuildPlatform buildPlatform)
        {
            return buildPlatform == BuildPlatform.PC || buildPlatform == BuildPlatform.PCDemo;
        }
    }
}
