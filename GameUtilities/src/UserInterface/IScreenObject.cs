namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Exposes a float layer depth that callers can read and set.
    /// </summary>
    public interface IScreenObject
    {
        float LayerDepth { get; set; }
    }
}
