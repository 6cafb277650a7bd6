/*
 * Sets the signed-in player's presence when the game state changes: a win shows Winning, the main
 * menu AtMenu and game over Losing.
 */
using Microsoft.Xna.Framework.GamerServices;

namespace TunnelLords
{
    internal class XboxPresenceManager
    {
        private GameState lastGameState;

        public void Update(bool gameWon, GameState gameState, Microsoft.Xna.Framework.PlayerIndex playerIndex)
        {
            // lastGameState advances only after presence is set, so a state change seen with no
            // signed-in gamer is retried on later calls.
            if (lastGameState == gameState || Gamer.SignedInGamers[playerIndex] == null)
            {
                return;
            }
            
            SignedInGamer gamer = Gamer.SignedInGamers[playerIndex];

            setPresence(gameState, gamer, gameWon);

            lastGameState = gameState;
        }


        private void setPresence(GameState gameState, SignedInGamer signedIn, bool wonGame)
        {
            if (wonGame)
            {
                signedIn.Presence.PresenceMode = GamerPresenceMode.Winning;
                return;
            }

            switch (gameState)
            {
                case GameState.MainMenu:
                    signedIn.Presence.PresenceMode = GamerPresenceMode.AtMenu;
                    break;
                case GameState.GameOver:
                    signedIn.Presence.PresenceMode = GamerPresenceMode.Losing;
                    break;
                // The map and in-game screen states leave presence unchanged.
                default:
                    break;
            }
        }
    }
}
