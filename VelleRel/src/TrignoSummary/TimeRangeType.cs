namespace VelleRel.TrignoSummary
{
    /// <summary>
    /// Enum to identify whether a summary uses absolute or relative time.
    /// </summary>
    public enum TimeRangeType
    {
        /// <summary>
        /// X values are timestamps offset from the recording start.
        /// </summary>
        Absolute,
        /// <summary>
        /// X values are seconds from the recording start.
        /// </summary>
        Relative
    }
}
