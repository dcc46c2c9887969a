/*
 * Picks the display color for each geometry. A face takes the color of its first owning volume, or
 * its own color if it has none, with alpha from the user's transparency setting. An edge borrows
 * the color of a face that uses it. Anything else keeps its own color.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Utils;
using System.Linq;

namespace GeometryViewer.View.ColoringEffects
{
    /// <summary>
    /// Shows the Colors for the volumes
    /// </summary>
    internal class GeometryColorColorEffect : IColorEffect
    {
        /// <inheritdoc />
        public SimColor GetColor(BaseGeometry geometry, SimColor currentColor)
        {
            if (geometry is Face face)
            {
                SimColor baseColor;

                if (face.PFaces.Count == 0) { baseColor = face.Color.Color; }
                else { baseColor = face.PFaces[0].Volume.Color.Color; }

                // Transparency is scaled to a byte and truncated, so a setting of 0.5 gives alpha
                // 127.
                return SimColor.FromArgb((byte)(Model.UserSettings.Instance.GeometryTransparency * 255f), baseColor.R, baseColor.G, baseColor.B);
            }
            else if (geometry is Edge edge)
            {
                return EdgeColor(edge);
            }
            else { return geometry.Color.Color; }
        }

        private static SimColor EdgeColor(Edge edge)
        {
            if (edge.PEdges.Count == 0) { return edge.Color.Color; }

            // Prefers a parent edge loop that some face uses as its boundary; other loops are only
            // the fallback below.
            var pedge = edge.PEdges.FirstOrDefault(pe =>
                pe.Parent is EdgeLoop eloop &&
                eloop.Faces.Any(f => f.Boundary == pe.Parent)
            );

            if (pedge == null)
            {
                pedge = edge.PEdges.FirstOrDefault(pe =>
                        pe.Parent is EdgeLoop
                    );
            }

            if (pedge == null) { return edge.Color.Color; }

            var face = (pedge.Parent as EdgeLoop).Faces.FirstOrDefault(f => f.Boundary == pedge.Parent);
            // If no face has the loop as its boundary, any face attached to the loop is used
            // instead.
            if (face == null) { face = (pedge.Parent as EdgeLoop).Faces.FirstOrDefault(); }

            // Unlike faces, edges keep the alpha stored in their source color.
            if (face == null) { return edge.Color.Color; }
            else if (face.PFaces.Count == 0) { return face.Color.Color; }
            else { return face.PFaces[0].Volume.Color.Color; }
        }
    }
}
