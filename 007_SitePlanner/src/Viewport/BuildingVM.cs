/*
 * Holds one site planner building together with its geometry models and the meshes made for them.
 * GeometryModelToMesh pairs each geometry model with its mesh and bounding box. Every change to
 * that dictionary rebuilds BoundingBoxWGS as the union of all stored boxes, so the box always
 * follows the current contents.
 */
using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Utils.Collections;
using SharpDX;
using SharpDX.Direct3D11;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace SitePlanner.Viewport
{
    public class BuildingVM
    {
        public SitePlannerBuilding Building { get; private set; }
        /// <summary>
        /// Builds a new list from the dictionary on every access.
        /// </summary>
        public List<MeshGeometryModel3D> Meshes => this.GeometryModelToMesh.Values.Select(x => x.Item1).ToList();

        public List<GeometryModelData> Models { get; }
        public ObservableDictionary<GeometryModel, (MeshGeometryModel3D, BoundingBox)> GeometryModelToMesh { get; private set; }
        //BoundingBox in WGS84 coordinates.
        public BoundingBox BoundingBoxWGS { get; private set; }

        public GeometryModel GeometryModel { get; }
        

        public BuildingVM(SitePlannerBuilding building, List<GeometryModelData> models, GeometryModel geometryModel)
        {
            this.Building = building;
            this.GeometryModelToMesh = new ObservableDictionary<GeometryModel, (MeshGeometryModel3D, BoundingBox)>();
            this.GeometryModelToMesh.CollectionChanged += this.GeometryModelToMesh_CollectionChanged;

            this.Models = models;
            this.GeometryModel = geometryModel;
        }

        /// <summary>
        /// Starts from a default box each time, so removing a mesh also shrinks the result. An
        /// empty dictionary leaves the default box with zero minimum and maximum.
        /// </summary>
        private void GeometryModelToMesh_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.BoundingBoxWGS = new BoundingBox();
            foreach (var box in GeometryModelToMesh.Values.Select(x => x.Item2))
            {
                // A running box with zero extent counts as not yet set. The next box replaces it
                // instead of being merged. For example, (0,0,0)-(1,1,1) followed by
                // (2,0,0)-(3,1,1) gives (0,0,0)-(3,1,1).
                if ((this.BoundingBoxWGS.Maximum - this.BoundingBoxWGS.Minimum).IsZero)
                {
                    this.BoundingBoxWGS = box;
                }
                else
                {
                    this.BoundingBoxWGS = BoundingBox.Merge(this.BoundingBoxWGS, box);
                }
            }
        }
    }
}
