namespace GameUtilities
{
    /// <summary>
    /// Event template classes used with C# action delegates
    /// </summary>
    public class GameEvent
    {
        /// <summary>
        /// Base type for event payloads passed to Action delegates.
        /// </summary>
        public GameEvent() { }
    }
}
