/*
 * Pairs a site planner map with the mesh model that displays it. The map is fixed at construction,
 * while the mesh can be replaced.
 */
using GeometryViewer;
using HelixToolkit.SharpDX.Core.Helper;
using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.SitePlanner;

namespace SitePlanner.Viewport
{
    public class GeoMapVM
    {
        public SitePlannerMap Map { get; private set; }
        public MeshGeometryModel3D Mesh { get; set; }

        public GeoMapVM(SitePlannerMap map, MeshGeometryModel3D mesh)
        {
            this.Map = map;
            this.Mesh = mesh;
        }
    }
}
