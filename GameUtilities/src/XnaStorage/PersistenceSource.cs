namespace GameUtilities.XnaStorage
{
    /// <summary>
    /// Specifies the type of device that the system is persisting to or from.
    /// </summary>
    public enum PersistenceSource
    {
        /// <summary>
        /// Xbox 360 storage.
        /// </summary>
        Xbox360,

        /// <summary>
        /// The default source of PC persistence. This is usually Desktop.
        /// </summary>
        PC
    }
}
