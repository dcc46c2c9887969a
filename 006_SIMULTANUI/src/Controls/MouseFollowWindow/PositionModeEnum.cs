namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// How the values typed into a position input window are read
    /// </summary>
    public enum PositionModeEnum
    {
        /// <summary>
        /// The values are the absolute coordinates of the position
        /// </summary>
        Absolute,
        /// <summary>
        /// The values are an offset from the reference point
        /// </summary>
        Relative,
        /// <summary>
        /// The values are a two dimensional offset from the reference point in the drawing plane
        /// </summary>
        Relative2D,
        /// <summary>
        /// The value is an offset from the reference point towards the east
        /// </summary>
        RelativeEast,
        /// <summary>
        /// The value is an offset from the reference point towards the north
        /// </summary>
        RelativeNorth,
    }
}
