namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Exposes a byte alpha, so values run from 0 to 255.
    /// </summary>
    public interface IAlphaChannel
    {
        byte Alpha { get; set; }
    }
}
