/*
 * Orders mesh models from largest to smallest by the squared diagonal of their bounding boxes. Any
 * pair that is not two mesh models counts as equal.
 */
using GeometryViewer;
using System.Collections;
using System.Collections.Generic;

namespace SitePlanner.Viewport
{
    public class MeshBySizeSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            if (x is HelixToolkit.Wpf.SharpDX.MeshGeometryModel3D elem1 &&
                y is HelixToolkit.Wpf.SharpDX.MeshGeometryModel3D elem2)
            {
                // For example, box extents (2,2,2) and (1,1,1) give 12 - 3 = 9. That is positive,
                // so -1 is returned and the larger mesh sorts first.
                var result = (elem1.Geometry.Bound.Maximum - elem1.Geometry.Bound.Minimum).LengthSquared() -
                    (elem2.Geometry.Bound.Maximum - elem2.Geometry.Bound.Minimum).LengthSquared();
                if (result > 0) return -1;
                if (result < 0) return 1;
                else return 0;
            }
            else return 0;
        }
    }
}
