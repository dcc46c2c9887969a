namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// How the values typed into a rotate input window are read
    /// </summary>
    public enum RotateModeEnum
    {
        /// <summary>
        /// The angle and the rotation axis are typed in
        /// </summary>
        Absolute,
        /// <summary>
        /// The angle is typed in and turns around the vertical axis from the current rotation
        /// </summary>
        Relative,
        /// <summary>
        /// The rotation turns the direction towards a start point onto the direction towards an end point
        /// </summary>
        FromTo,
        /// <summary>
        /// The angle is typed in or given by the cursor and turns around the viewing direction
        /// </summary>
        ViewRotation,
    }
}
