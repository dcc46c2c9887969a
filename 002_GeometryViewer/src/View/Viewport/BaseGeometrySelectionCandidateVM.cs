/*
 * Wraps one geometry object as a selection candidate; its color and text are read from the wrapped
 * geometry on every access, so they follow later changes.
 */
using SIMULTAN.Data.Geometry;

namespace GeometryViewer.View.Viewport
{
    public class BaseGeometrySelectionCandidateVM
    {
        public BaseGeometry Geometry { get; private set; }

        public DerivedColor Color { get => Geometry.Color; }
        public string Text { get => Geometry.Name; }

        public BaseGeometrySelectionCandidateVM(BaseGeometry geometry)
        {
            this.Geometry = geometry;
        }
    }
}
