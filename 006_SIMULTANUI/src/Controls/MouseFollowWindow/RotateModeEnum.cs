namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// How the values typed into a rotate input window are read
    /// </summary>
    public enum RotateModeEnum
    {
        /// <summary>
        /// The value is the absolute angle
        /// </summary>
        Absolute,
        /// <summary>
        /// The value is an angle added to the current rotation
        /// </summary>
        Relative,
        /// <summary>
        /// The values are the angles from one direction to another
        /// </summary>
        FromTo,
        /// <summary>
        /// The rotation happens around the viewing direction
        /// </summary>
        ViewRotation,
    }
}
