namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// Direction of a <see cref="SimNetworkPort"/>
    /// </summary>
    public enum PortType
    {
        /// <summary>
        /// The port takes values into its element
        /// </summary>
        Input = 0,
        /// <summary>
        /// The port hands values out of its element
        /// </summary>
        Output = 1,
        /// <summary>
        /// Same as <see cref="Input"/> (spelling used by callers)
        /// </summary>
        INPUT = Input,
        /// <summary>
        /// Same as <see cref="Input"/> (spelling used by callers)
        /// </summary>
        In = Input,
        /// <summary>
        /// Same as <see cref="Output"/> (spelling used by callers)
        /// </summary>
        OUTPUT = Output,
    }
}
