namespace GameUtilities.Input
{
    /// <summary>
    /// Represents an input device.
    /// </summary>
    public enum InputDevice
    {
        /// <summary>
        /// Kind of device a player uses for input.
        /// </summary>
        Keyboard,
        Controller
    }
}
