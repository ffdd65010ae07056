namespace SystemFrameworks.Enums
{
    /// <summary>
    /// Reflects the status of the phoenic approach in calculation
    /// </summary>
    public enum ClimatologyConversionStatus
    {
        /// <summary> get the file</summary>
        GetFile = 1,
        /// <summary>
        /// GetFile is 1 and OKRun is 2. Zero is no member.
        /// </summary>
        OKRun = 2,
    }
}
