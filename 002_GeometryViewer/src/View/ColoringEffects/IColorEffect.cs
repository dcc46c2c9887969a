using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;

namespace GeometryViewer.View.ColoringEffects
{
    /// <summary>
    /// Changes the color in which a geometry is drawn in the viewport.
    /// The effects of a viewport are applied one after the other, each one receiving the color the previous one returned
    /// </summary>
    public interface IColorEffect
    {
        /// <summary>
        /// Returns the color in which the geometry should be drawn
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <param name="currentColor">The color the geometry has after the previous effects</param>
        /// <returns>The new color of the geometry</returns>
        SimColor GetColor(BaseGeometry geometry, SimColor currentColor);
    }
}
