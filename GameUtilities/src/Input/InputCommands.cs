/*
 * Lists the named commands that input can trigger, from menu navigation and storage device choice
 * to gameplay actions, pausing and exiting.
 */
namespace GameUtilities.Input
{
    /// <summary>
    /// Represents the navigation buttons.
    /// </summary>
    public enum InputCommands
    {
        /// <summary>
        /// Accept is first, so it has the underlying value zero and is what an unset InputCommands
        /// holds.
        /// </summary>
        Accept,
        Cancel,
        ChangeStorageDevice,
        Remove,
        MoveLeft,
        MoveRight,
        MoveDown,
        MoveUp,
        OpenInGameMenu,
        OpenTitleMenu,
        Pause,
        ShowSafeArea,
        StartGame,
        CheatMode,
        ReduceHealth,
        SellOne,
        LaunchRocket,
        Exit
    }
}
