using System.Diagnostics.CodeAnalysis;

namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Represents the current state of a screen.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "A screen state is a single state, not flag.")]
    public enum ScreenState
    {
        /// <summary>
        /// Transition states mark a screen that is animating in or out between the other states.
        /// </summary>
        Active,
        Hidden,
        Inactive,
        Paused,
        TransitionIn,
        TransitionOut
    }
}
