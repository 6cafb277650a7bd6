/*
 * Wraps the console guide for the game loop. The constructor sets the notification position and
 * can turn on simulated trial mode. IsXbox360GuideVisible lets Update pause while the guide shows,
 * and Update forwards the win and game state to presence.
 */
using GameUtilities.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace TunnelLords
{
    internal class Xbox360Manager
    {
        private readonly InputLibrary inputLibrary;
        private readonly XboxPresenceManager xboxPresence = new XboxPresenceManager();

        public Xbox360Manager(BuildPlatform buildPlatform, InputLibrary inputLibrary, bool simulateTrialMode)
        {
            Guide.NotificationPosition = Microsoft.Xna.Framework.GamerServices.NotificationPosition.TopCenter;
            this.inputLibrary = inputLibrary;

            // Trial simulation needs both the flag and a guide platform.
            if(simulateTrialMode && buildPlatform.Xbox360GuideAvailable())
            {
                Guide.SimulateTrialMode = true;
            }
        }

        public bool IsXbox360GuideVisible(BuildPlatform buildPlatform)
        {
            return buildPlatform.Xbox360GuideAvailable() && Guide.IsVisible;
        }

        public void Update(bool isWinning, GameState gameState)
        {
            xboxPresence.Update(isWinning, gameState, inputLibrary.ActivePlayer);
        }
    }
}
