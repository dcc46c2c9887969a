namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// How the values typed into a draw circle input window are read
    /// </summary>
    public enum DrawCircleModeEnum
    {
        /// <summary>
        /// The circle is drawn from its center point
        /// </summary>
        FromCenter,
    }
}
