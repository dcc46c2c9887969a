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
    }
}
