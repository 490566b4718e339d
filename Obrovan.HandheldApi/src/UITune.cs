namespace Obrovan.HandheldApi
{
    /// <summary>
    /// Use to indicate the read status
    /// </summary>
    public enum UITune
    {
        /// <summary>
        /// Short time note (default 100ms).
        /// </summary>
        Short = 0x00,

        /// <summary>
        /// Success note (e.g. after reading a known tag).
        /// </summary>
        Success,

        /// <summary>
        /// Failure note (e.g when reading something bad).
        /// </summary>
        Failure
    }
}
