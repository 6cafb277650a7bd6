namespace GameUtilities.UserInterface.Gauges
{
    /// <summary>
    /// Describes the current status of a gauge.
    /// </summary>
    public enum GaugeStatus
    {
        /// <summary>
        /// Severity levels of a gauge, from normal through caution to warning.
        /// </summary>
        Normal,
        Caution,
        Warning
    }
}
