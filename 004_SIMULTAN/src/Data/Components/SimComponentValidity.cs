namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The state of an access profile, derived from the order of the last write, supervize and release actions
    /// </summary>
    public enum SimComponentValidity
    {
        /// <summary>
        /// The actions took place in the expected order (write, supervize, release)
        /// </summary>
        Valid = 0,
        /// <summary>
        /// The component was written after it had been supervized
        /// </summary>
        WriteAfterSupervize = 1,
        /// <summary>
        /// The component was written after it had been released
        /// </summary>
        WriteAfterRelease = 2,
        /// <summary>
        /// The component was supervized after it had been released
        /// </summary>
        SupervizeAfterRelease = 3,
    }
}
