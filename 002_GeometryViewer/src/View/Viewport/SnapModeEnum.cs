using System;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// The kinds of snapping offered by the <see cref="ViewportOverlayVM"/>.
    /// Used both as the requested modes and as the mode of the current snap
    /// </summary>
    [Flags]
    public enum SnapModeEnum : int
    {
        /// <summary>
        /// Nothing is snapped
        /// </summary>
        None = 0,
        /// <summary>
        /// Snaps to vertices
        /// </summary>
        Point = 1,
        /// <summary>
        /// Snaps to the closest point on an edge
        /// </summary>
        Line = 2,
        /// <summary>
        /// Snaps to the middle of an edge
        /// </summary>
        Middle = 4,
        /// <summary>
        /// Snaps along a direction starting at the snap reference point
        /// </summary>
        Direction = 8,
        /// <summary>
        /// All snapping modes
        /// </summary>
        All = Point | Line | Middle | Direction,
    }
}
