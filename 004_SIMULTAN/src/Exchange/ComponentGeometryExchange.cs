using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Exchange
{
    /// <summary>
    /// Handler for the <see cref="ComponentGeometryExchange.AssociationChanged"/> event
    /// </summary>
    /// <param name="sender">The exchange</param>
    /// <param name="affectedGeometry">The geometry whose attached components have changed</param>
    public delegate void AssociationChangedEventHandler(object sender, IEnumerable<BaseGeometry> affectedGeometry);

    /// <summary>
    /// Connects the geometry of the project's geometry models with the components: which components are attached to which
    /// geometry (through <see cref="SimInstancePlacementGeometry"/>), and what changes when either side changes.
    /// Placements on geometry which is removed from its model are marked <see cref="SimInstancePlacementState.InstanceTargetMissing"/>,
    /// and become <see cref="SimInstancePlacementState.Valid"/> again when the geometry returns.
    /// </summary>
    public partial class ComponentGeometryExchange
    {
        /// <summary>
        /// The project data
        /// </summary>
        public ProjectData ProjectData { get; }

        /// <summary>
        /// When False, changes of the geometry are not passed on to the components (used while geometry is being transformed)
        /// </summary>
        public bool EnableGeometryEvents
        {
            get { return enableGeometryEvents; }
            set
            {
                if (enableGeometryEvents != value)
                {
                    enableGeometryEvents = value;
                    if (value)
                    {
                        Synchronize();
                        foreach (var model in ProjectData.GeometryModels.Models.ToList())
                        {
                            UpdateFaceOffsets(model.Geometry.Faces);
                            UpdateGeometryParameters(model.Geometry.Geometries);
                        }
                    }
                }
            }
        }
        private bool enableGeometryEvents = true;

        /// <summary>
        /// Invoked when components have been attached to or removed from geometry
        /// </summary>
        public event AssociationChangedEventHandler AssociationChanged;

        /// <summary>
        /// Initializes a new instance of the ComponentGeometryExchange class. Has to be created after the project's
        /// <see cref="SimGeometryModelCollection"/>
        /// </summary>
        /// <param name="projectData">The project data</param>
        public ComponentGeometryExchange(ProjectData projectData)
        {
            this.ProjectData = projectData ?? throw new ArgumentNullException(nameof(projectData));
            projectData.GeometryModels.GeometryModelAdded += GeometryModels_GeometryModelAdded;
            projectData.GeometryModels.GeometryModelRemoved += GeometryModels_GeometryModelRemoved;
            if (projectData.Components != null)
            {
                projectData.Components.ParameterPropertyChanged += Components_OffsetParameterChanged;
                projectData.Components.ParameterPropertyChanged += Components_BuildingParameterChanged;
            }
        }

        #region Queries

        /// <summary>
        /// Returns all components of the project (including child components)
        /// </summary>
        private IEnumerable<SimComponent> AllComponents()
        {
            Stack<SimComponent> open = new Stack<SimComponent>(ProjectData.Components);
            while (open.Count > 0)
            {
                var component = open.Pop();
                yield return component;
                foreach (var child in component.Components)
                    if (child.Component != null)
                        open.Push(child.Component);
            }
        }

        /// <summary>
        /// Returns all geometry placements of the project
        /// </summary>
        private IEnumerable<SimInstancePlacementGeometry> AllPlacements()
        {
            return AllComponents().SelectMany(c => c.Instances).SelectMany(i => i.Placements).OfType<SimInstancePlacementGeometry>();
        }

        private static bool Refers(SimInstancePlacementGeometry placement, BaseGeometry geometry)
        {
            var file = geometry.ModelGeometry?.Model?.File;
            return file != null && placement.FileId == file.Key && placement.GeometryId == geometry.Id;
        }

        /// <summary>
        /// Returns the placements which attach components to the geometry
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The placements</returns>
        public IEnumerable<SimInstancePlacementGeometry> GetPlacements(BaseGeometry geometry)
        {
            return AllPlacements().Where(p => Refers(p, geometry)).ToList();
        }

        /// <summary>
        /// Returns the components attached to the geometry (each once)
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The components</returns>
        public IEnumerable<SimComponent> GetComponents(BaseGeometry geometry)
        {
            return GetPlacements(geometry).Select(p => p.Instance?.Component).Where(c => c != null).Distinct().ToList();
        }

        /// <summary>
        /// Returns the geometry a placement refers to
        /// </summary>
        /// <param name="placement">The placement</param>
        /// <returns>The geometry, or null when its model is not loaded or the geometry does not exist</returns>
        public BaseGeometry GetGeometry(SimInstancePlacementGeometry placement)
        {
            var model = ProjectData.GeometryModels.Models.FirstOrDefault(m => m.File != null && m.File.Key == placement.FileId);
            var geometry = model?.Geometry.GeometryFromId(placement.GeometryId);
            return geometry != null && geometry.IsInModel ? geometry : null;
        }

        #endregion

        #region Associate

        /// <summary>
        /// Attaches a component to geometry. For each geometry an instance with a placement on the geometry is created,
        /// unless the component is attached to it already
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="geometries">The geometry</param>
        /// <returns>For each geometry (in order): the instance and True when it existed already, False when it has been created</returns>
        public List<(SimComponentInstance, bool)> Associate(SimComponent component, IEnumerable<BaseGeometry> geometries)
        {
            var list = geometries.ToList();
            var result = new List<(SimComponentInstance, bool)>();
            foreach (var geometry in list)
            {
                var file = geometry.ModelGeometry?.Model?.File;
                if (file == null)
                    throw new ArgumentException("The geometry does not belong to a model stored in a file");

                var existing = component.Instances.FirstOrDefault(i => i.Placements.OfType<SimInstancePlacementGeometry>().Any(p => Refers(p, geometry)));
                if (existing != null)
                {
                    result.Add((existing, true));
                    continue;
                }

                var instance = new SimComponentInstance(new SimInstancePlacementGeometry(file.Key, geometry.Id, InstanceTypeFor(component, geometry)));
                component.Instances.Add(instance);
                result.Add((instance, false));
            }
            UpdateFaceOffsets(list.OfType<Face>());
            UpdateGeometryParameters(list);
            AssociationChanged?.Invoke(this, list);
            return result;
        }

        /// <summary>
        /// Attaches a component to one geometry
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="geometry">The geometry</param>
        /// <returns>The instance and True when it existed already, False when it has been created</returns>
        public (SimComponentInstance, bool) Associate(SimComponent component, BaseGeometry geometry)
        {
            return Associate(component, new BaseGeometry[] { geometry })[0];
        }

        /// <summary>
        /// Removes the placements of a component on a geometry. Instances left without placements are removed
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="geometry">The geometry</param>
        public void Disassociate(SimComponent component, BaseGeometry geometry)
        {
            foreach (var instance in component.Instances.ToList())
            {
                foreach (var placement in instance.Placements.OfType<SimInstancePlacementGeometry>().Where(p => Refers(p, geometry)).ToList())
                    instance.Placements.Remove(placement);
                if (instance.Placements.Count == 0)
                    component.Instances.Remove(instance);
            }
            if (geometry is Face face)
                UpdateFaceOffsets(new Face[] { face });
            AssociationChanged?.Invoke(this, new BaseGeometry[] { geometry });
        }

        /// <summary>
        /// Adds placements on geometry to an existing instance (for geometry the instance is not placed on yet)
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <param name="geometries">The geometry</param>
        public void Associate(SimComponentInstance instance, IEnumerable<BaseGeometry> geometries)
        {
            var list = geometries.ToList();
            foreach (var geometry in list)
            {
                var file = geometry.ModelGeometry?.Model?.File;
                if (file == null)
                    throw new ArgumentException("The geometry does not belong to a model stored in a file");
                if (!instance.Placements.OfType<SimInstancePlacementGeometry>().Any(p => Refers(p, geometry)))
                    instance.Placements.Add(new SimInstancePlacementGeometry(file.Key, geometry.Id, InstanceTypeFor(instance.Component, geometry)));
            }
            UpdateFaceOffsets(list.OfType<Face>());
            UpdateGeometryParameters(list);
            AssociationChanged?.Invoke(this, list);
        }

        /// <summary>
        /// Removes the placements of an instance on a geometry (the instance itself stays)
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <param name="geometry">The geometry</param>
        public void Disassociate(SimComponentInstance instance, BaseGeometry geometry)
        {
            foreach (var placement in instance.Placements.OfType<SimInstancePlacementGeometry>().Where(p => Refers(p, geometry)).ToList())
                instance.Placements.Remove(placement);
            if (geometry is Face face)
                UpdateFaceOffsets(new Face[] { face });
            AssociationChanged?.Invoke(this, new BaseGeometry[] { geometry });
        }

        private static SimInstanceType InstanceTypeFor(SimComponent component, BaseGeometry geometry)
        {
            switch (geometry)
            {
                case Vertex _:
                    return SimInstanceType.Vertex;
                case Edge _:
                    return SimInstanceType.Edge;
                case Face _:
                    return component != null && component.InstanceType.HasFlag(SimInstanceType.Area) ? SimInstanceType.Area : SimInstanceType.Face;
                case Volume _:
                    return component != null && component.InstanceType.HasFlag(SimInstanceType.Inside) ? SimInstanceType.Inside : SimInstanceType.Volume;
                default:
                    throw new ArgumentException("Components can not be attached to this kind of geometry");
            }
        }

        #endregion

        #region Synchronization

        /// <summary>
        /// Sets the state of all geometry placements: <see cref="SimInstancePlacementState.Valid"/> when the geometry exists,
        /// <see cref="SimInstancePlacementState.InstanceTargetMissing"/> when its model is loaded but the geometry does not exist.
        /// Placements of models which are not loaded are not changed.
        /// </summary>
        public void Synchronize()
        {
            var loaded = ProjectData.GeometryModels.Models.Where(m => m.File != null).ToDictionary(m => m.File.Key, m => m);
            foreach (var placement in AllPlacements())
            {
                if (!loaded.TryGetValue(placement.FileId, out var model))
                    continue;
                var geometry = model.Geometry.GeometryFromId(placement.GeometryId);
                placement.State = geometry != null && geometry.IsInModel ? SimInstancePlacementState.Valid : SimInstancePlacementState.InstanceTargetMissing;
            }
        }

        private void GeometryModels_GeometryModelAdded(object sender, GeometryModel model)
        {
            model.Exchange = this;
            model.Replaced += Model_Replaced;
            model.Geometry.TopologyChanged += Geometry_TopologyChanged;
            model.Geometry.GeometryChanged += Geometry_GeometryChanged;
            Synchronize();
            UpdateFaceOffsets(model.Geometry.Faces);
            UpdateGeometryParameters(model.Geometry.Geometries);
            ConnectNetwork(model);
        }

        private void GeometryModels_GeometryModelRemoved(object sender, GeometryModel model)
        {
            model.Replaced -= Model_Replaced;
            model.Geometry.TopologyChanged -= Geometry_TopologyChanged;
            model.Geometry.GeometryChanged -= Geometry_GeometryChanged;
            model.Exchange = null;
            SimNetworkModelConnectors.Remove(model);
        }

        private void Model_Replaced(object sender, GeometryModelReplacedEventArgs e)
        {
            if (e.OldGeometry != null)
            {
                e.OldGeometry.TopologyChanged -= Geometry_TopologyChanged;
                e.OldGeometry.GeometryChanged -= Geometry_GeometryChanged;
            }
            if (e.NewGeometry != null)
            {
                e.NewGeometry.TopologyChanged += Geometry_TopologyChanged;
                e.NewGeometry.GeometryChanged += Geometry_GeometryChanged;
            }
            Synchronize();
            if (e.NewGeometry != null)
            {
                UpdateFaceOffsets(e.NewGeometry.Faces);
                UpdateGeometryParameters(e.NewGeometry.Geometries);
            }
            if (e.NewGeometry != null)
                AssociationChanged?.Invoke(this, e.NewGeometry.Geometries.ToList());
        }

        private void Geometry_TopologyChanged(object sender, IEnumerable<BaseGeometry> geometries)
        {
            var affected = new List<BaseGeometry>();
            var placements = AllPlacements().ToList();
            foreach (var geometry in geometries)
            {
                var state = geometry.IsInModel ? SimInstancePlacementState.Valid : SimInstancePlacementState.InstanceTargetMissing;
                foreach (var placement in placements.Where(p => Refers(p, geometry)))
                {
                    if (placement.State != state)
                    {
                        placement.State = state;
                        affected.Add(geometry);
                    }
                }
            }
            if (affected.Count > 0)
                AssociationChanged?.Invoke(this, affected.Distinct().ToList());
        }

        #endregion
    }
}
