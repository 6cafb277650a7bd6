namespace GameUtilities.UserInterface.Gauges
{
    /// <summary>
    /// Names whether a gauge warns on low values or on high values.
    /// </summary>
    public enum GaugeWarningType
    {
        LowValue,
        HighValue
    }
}
