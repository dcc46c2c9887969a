using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SimGeo;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The state of one execution of mapping rules: the cell where the next rule starts, the cells the last rule wrote,
    /// and the geometry models the rules have used (and loaded). Call <see cref="ReleaseModels(ProjectData)"/> when done
    /// </summary>
    public class SimTraversalState
    {
        #region Properties

        /// <summary>
        /// The cell at which the next executed rule starts (before its parent offset is added)
        /// </summary>
        internal RowColumnIndex CurrentPosition { get; set; } = new RowColumnIndex(0, 0);

        /// <summary>
        /// The cells written by the last executed rule (empty when it wrote nothing)
        /// </summary>
        internal RowColumnRange Range { get; set; }

        /// <summary>
        /// The geometry models that are held for this execution, one use each
        /// </summary>
        private Dictionary<ResourceFileEntry, GeometryModel> models = new Dictionary<ResourceFileEntry, GeometryModel>();

        #endregion

        /// <summary>
        /// Returns the geometry a placement points to. The geometry model is taken from the loaded models or is loaded;
        /// either way it is held until <see cref="ReleaseModels(ProjectData)"/> is called
        /// </summary>
        /// <param name="placement">The placement</param>
        /// <param name="projectData">The project data of the placement's component</param>
        /// <returns>The geometry, or null when the file or the geometry does not exist</returns>
        internal BaseGeometry GetGeometry(SimInstancePlacementGeometry placement, ProjectData projectData)
        {
            var file = projectData.AssetManager.GetResource(placement.FileId) as ResourceFileEntry;
            if (file == null)
                return null;

            if (!this.models.TryGetValue(file, out var model))
            {
                if (!projectData.GeometryModels.TryGetGeometryModel(file, out model, true))
                {
                    if (!file.Exists)
                        return null;
                    model = SimGeoIO.Load(file, projectData, new List<SimGeoIOError>());
                    projectData.GeometryModels.AddGeometryModel(model);
                }
                this.models.Add(file, model);
            }

            var geometry = model.Geometry.GeometryFromId(placement.GeometryId);
            return geometry != null && geometry.IsInModel ? geometry : null;
        }

        /// <summary>
        /// Returns the geometry the geometry placements of instances point to (each once, in order)
        /// </summary>
        /// <param name="instances">The instances</param>
        /// <returns>The geometry</returns>
        internal IEnumerable<BaseGeometry> GetGeometries(IEnumerable<SimComponentInstance> instances)
        {
            var result = new List<BaseGeometry>();
            foreach (var instance in instances)
            {
                var projectData = instance.Component?.Factory?.ProjectData;
                if (projectData == null)
                    continue;
                foreach (var placement in instance.Placements.OfType<SimInstancePlacementGeometry>())
                {
                    var geometry = GetGeometry(placement, projectData);
                    if (geometry != null && !result.Contains(geometry))
                        result.Add(geometry);
                }
            }
            return result;
        }

        /// <summary>
        /// Gives back the geometry models held for this execution (models loaded for it are unloaded)
        /// </summary>
        /// <param name="projectData">The project data the models belong to</param>
        public void ReleaseModels(ProjectData projectData)
        {
            foreach (var model in this.models.Values)
                projectData.GeometryModels.RemoveGeometryModel(model);
            this.models.Clear();
        }
    }
}
