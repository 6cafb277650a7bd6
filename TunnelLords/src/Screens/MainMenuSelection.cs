/*
 * Main menu entries with explicit values 0 to 6, so conversions between an integer and an entry
 * stay fixed.
 */
using GameUtilities;
using Microsoft.Xna.Framework;

namespace TunnelLords.Screens
{
    public enum MainMenuSelection
    {
        ResumeGame = 0,
        NewGame = 1,
        LoadGame = 2,
        Quit = 3,
        UnlockFullGame = 4,
        Options = 5,
        Credits = 6
    }
}
