namespace GameUtilities.XnaStorage
{
    /// <summary>
    /// Specifies the type of action the storage system will be performing.
    /// </summary>
    public enum PersistenceType
    {
        /// <summary>
        /// Saving to the persistence source.
        /// </summary>
        Saving,

        /// <summary>
        /// Loading from the persistence source.
        /// </summary>
        Loading
    }
}
