namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Represents different types of resizing that can be applied to a container.
    /// </summary>
    public enum ResizeType
    {
        /// <summary>
        /// Whether a resize targets the content area or the outer bounds.
        /// </summary>
        ContentSize,
        OuterSize
    }
}
