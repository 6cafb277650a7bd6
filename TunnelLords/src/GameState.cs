/*
 * Top-level game modes: main menu, map, game over and in-game screen.
 */
namespace TunnelLords
{
    enum GameState
    {
        MainMenu,
        Map,
        GameOver,
        InGameScreen
    }
}
