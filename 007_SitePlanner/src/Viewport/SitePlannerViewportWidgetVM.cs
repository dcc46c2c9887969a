using HelixToolkit.Wpf.SharpDX;
using PerspectiveCamera = HelixToolkit.Wpf.SharpDX.PerspectiveCamera;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using SitePlanner.Projections;
using SitePlanner.Viewport.DynamicTiles;
using SitePlanner.Viewport.Materials;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using Color4 = SharpDX.Color4;
using Vector3 = SharpDX.Vector3;

namespace SitePlanner.Viewport
{
    /// <summary>
    /// The view model of the site planner viewport: shows the buildings of a <see cref="SitePlannerProject"/> (placed on
    /// the earth by the geo-references of their geometry), its geo-referenced maps and the map tiles around the camera,
    /// colors the buildings by the active value mapping and handles selection, camera and the move and rotate operations.
    /// <para>The world space of the viewport is described by <see cref="WorldSpaceProjection"/>.</para>
    /// </summary>
    public class SitePlannerViewportWidgetVM : ViewModelBase
    {
        /// <summary>
        /// Key of the property editor groups created by the site planner
        /// </summary>
        public static readonly string SITEPLANNER_KEY = "siteplanner";

        /// <summary>
        /// What the right mouse button does in the viewport
        /// </summary>
        public enum CameraMode
        {
            /// <summary>
            /// The right mouse button rotates the camera
            /// </summary>
            Rotate,
            /// <summary>
            /// The right mouse button pans the camera
            /// </summary>
            Pan,
        }

        #region Properties

        /// <summary>
        /// The view which shows this view model. Setting it moves all models of the site plan into its viewport
        /// </summary>
        public SitePlannerViewportWidget ViewportControl
        {
            get { return viewportControl; }
            set
            {
                if (viewportControl != value)
                {
                    if (viewportControl != null)
                        DetachModels(viewportControl.ViewportControl);

                    viewportControl = value;

                    if (viewportControl != null)
                    {
                        var viewport = viewportControl.ViewportControl;
                        viewport.Camera = this.Camera;
                        viewport.EffectsManager = this.effectsManager;
                        AttachModels(viewport);
                    }
                }
            }
        }
        private SitePlannerViewportWidget viewportControl;

        /// <summary>
        /// The camera of the viewport
        /// </summary>
        public PerspectiveCamera Camera { get; }

        /// <summary>
        /// Shows the map tiles around the camera target. Null until the viewport is known (see <see cref="UpdateTileManager"/>)
        /// </summary>
        public DynamicTileManager TileManager { get; private set; }

        /// <summary>
        /// Moves the selected building
        /// </summary>
        public BuildingMoveOperation MoveOperation { get; }

        /// <summary>
        /// Rotates the selected building
        /// </summary>
        public BuildingRotateOperation RotateOperation { get; }

        /// <summary>
        /// The selected building, or null
        /// </summary>
        public SitePlannerBuilding SelectedBuilding
        {
            get { return selectedBuilding; }
            set
            {
                if (selectedBuilding != value)
                {
                    var oldSelection = selectedBuilding;
                    selectedBuilding = value;

                    // The selection tint moves from the old to the new building
                    PerformValueMapping(new SitePlannerBuilding[] { oldSelection, selectedBuilding }.Where(x => x != null));
                    NotifyPropertyChanged();
                    CreatePropertyItems();
                }
            }
        }
        private SitePlannerBuilding selectedBuilding;

        /// <summary>
        /// The selected map, or null
        /// </summary>
        public SitePlannerMap SelectedMap
        {
            get { return selectedMap; }
            set
            {
                if (selectedMap != value)
                {
                    selectedMap = value;
                    NotifyPropertyChanged();
                    CreatePropertyItems();
                }
            }
        }
        private SitePlannerMap selectedMap;

        /// <summary>
        /// When set to True, the view samples the depth at the center of the viewport and calls <see cref="SetCameraTarget"/>
        /// with the point found there
        /// </summary>
        public bool UpdateCameraTarget
        {
            get { return updateCameraTarget; }
            set
            {
                if (updateCameraTarget != value)
                {
                    updateCameraTarget = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool updateCameraTarget;

        /// <summary>
        /// True while the camera is panned with the mouse
        /// </summary>
        public bool IsPanning { get; private set; }

        /// <summary>
        /// What the right mouse button does
        /// </summary>
        public CameraMode CurrentCameraMode
        {
            get { return currentCameraMode; }
            set
            {
                if (currentCameraMode != value)
                {
                    currentCameraMode = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private CameraMode currentCameraMode = CameraMode.Rotate;

        #endregion

        private IServicesProvider servicesProvider;
        private SitePlannerProject sitePlannerProject;
        private SitePlannerVM parentVM;
        private ProjectData projectData;
        private CustomEffectsManager effectsManager;
        private WorldSpaceProjection projection;
        private bool hasGeoReferencedOrigin = false;
        private Dictionary<SitePlannerBuilding, BuildingVM> buildings = new Dictionary<SitePlannerBuilding, BuildingVM>();
        private Dictionary<SitePlannerMap, GeoMapVM> maps = new Dictionary<SitePlannerMap, GeoMapVM>();
        private HashSet<object> reportedGeoReferenceFailures = new HashSet<object>();
        private SimValueMapping subscribedValueMapping = null;

        /// <summary>
        /// Initializes a new instance of the SitePlannerViewportWidgetVM class
        /// </summary>
        /// <param name="servicesProvider">Provider used to get additional services</param>
        /// <param name="sitePlannerProject">The site plan shown</param>
        /// <param name="parentVM">The site planner widget this viewport belongs to</param>
        /// <param name="projectData">The data of the project the site plan belongs to</param>
        public SitePlannerViewportWidgetVM(IServicesProvider servicesProvider, SitePlannerProject sitePlannerProject, SitePlannerVM parentVM, ProjectData projectData)
        {
            this.servicesProvider = servicesProvider;
            this.sitePlannerProject = sitePlannerProject;
            this.parentVM = parentVM;
            this.projectData = projectData;

            this.effectsManager = new CustomEffectsManager();
            this.Camera = new PerspectiveCamera()
            {
                Position = new Point3D(0, 500, 500),
                LookDirection = new Vector3D(0, -500, -500),
                UpDirection = new Vector3D(0, 1, 0),
                NearPlaneDistance = 0.1,
                FarPlaneDistance = 10000000,
            };
            this.projection = new WorldSpaceProjection(new SimPoint3D(0, 0, 0));

            this.MoveOperation = new BuildingMoveOperation(this);
            this.RotateOperation = new BuildingRotateOperation(this);

            this.sitePlannerProject.Buildings.CollectionChanged += Entities_CollectionChanged;
            this.sitePlannerProject.Maps.CollectionChanged += Entities_CollectionChanged;
            this.sitePlannerProject.PropertyChanged += SitePlannerProject_PropertyChanged;
            if (this.parentVM.ValueMappingTool != null)
                this.parentVM.ValueMappingTool.TimelineChanged += ValueMappingTool_TimelineChanged;
            SubscribeValueMapping();

            SynchronizeEntities();
            ZoomToAll();
        }

        /// <summary>
        /// Removes all models from the viewport, releases the geometry models of the buildings and detaches from the site
        /// plan. Called by the site planner widget before the site plan is closed
        /// </summary>
        public void DisposeViewport()
        {
            this.sitePlannerProject.Buildings.CollectionChanged -= Entities_CollectionChanged;
            this.sitePlannerProject.Maps.CollectionChanged -= Entities_CollectionChanged;
            this.sitePlannerProject.PropertyChanged -= SitePlannerProject_PropertyChanged;
            if (this.parentVM.ValueMappingTool != null)
                this.parentVM.ValueMappingTool.TimelineChanged -= ValueMappingTool_TimelineChanged;
            if (subscribedValueMapping != null)
                subscribedValueMapping.ValueMappingChanged -= ActiveValueMapping_ValueMappingChanged;
            subscribedValueMapping = null;

            if (viewportControl != null)
                DetachModels(viewportControl.ViewportControl);
            TileManager?.Clear();

            foreach (var building in buildings.Keys.ToList())
                RemoveBuilding(building);
            maps.Clear();
        }

        #region Entities

        /// <summary>
        /// Brings the shown buildings and maps in line with the site plan: adds and removes them, and rebuilds their meshes
        /// from the current geometry and geo-references (which may have changed elsewhere)
        /// </summary>
        public void SynchronizeEntities()
        {
            // Buildings
            foreach (var building in buildings.Keys.Where(x => !sitePlannerProject.Buildings.Contains(x) || !x.GeometryModelRes.Exists).ToList())
                RemoveBuilding(building);
            foreach (var building in sitePlannerProject.Buildings.Where(x => x.GeometryModelRes.Exists && !buildings.ContainsKey(x)).ToList())
                AddBuilding(building);

            // Maps
            foreach (var map in maps.Keys.Where(x => !sitePlannerProject.Maps.Contains(x)).ToList())
            {
                DetachModel(maps[map].Mesh);
                maps.Remove(map);
            }
            foreach (var map in sitePlannerProject.Maps.Where(x => x.GeoMapRes.Exists && !maps.ContainsKey(x)).ToList())
            {
                var mesh = new CustomMapMeshModel3D();
                mesh.DataContext = mesh;
                maps.Add(map, new GeoMapVM(map, mesh));
            }

            if (SelectedBuilding != null && !buildings.ContainsKey(SelectedBuilding))
                SelectedBuilding = null;
            if (SelectedMap != null && !maps.ContainsKey(SelectedMap))
                SelectedMap = null;

            // The world space is put around the first geo-reference found
            if (!hasGeoReferencedOrigin)
            {
                var origin = buildings.Values.SelectMany(x => x.Models).SelectMany(x => x.GeoReferences).Select(x => (SimPoint3D?)x.ReferencePoint).FirstOrDefault()
                    ?? maps.Keys.Select(x => LoadGeoMap(x)).Where(x => x != null).SelectMany(x => x.GeoReferences).Select(x => (SimPoint3D?)x.ReferencePoint).FirstOrDefault();
                if (origin != null)
                {
                    this.projection = new WorldSpaceProjection(new SimPoint3D(origin.Value.X, origin.Value.Y, 0));
                    this.hasGeoReferencedOrigin = true;
                    TileManager?.Clear();
                    TileManager = null;
                    UpdateTileManager();
                }
            }

            var failedBuildings = new List<string>();
            foreach (var building in buildings.Values)
            {
                if (!UpdateBuildingMeshes(building) && reportedGeoReferenceFailures.Add(building.Building))
                    failedBuildings.Add(building.Building.GeometryModelRes.ResourceFile.Name);
            }
            var failedMaps = new List<string>();
            foreach (var map in maps.Values)
            {
                if (!UpdateMapMesh(map) && reportedGeoReferenceFailures.Add(map.Map))
                    failedMaps.Add(map.Map.GeoMapRes.ResourceFile.Name);
            }

            var messageService = servicesProvider.GetService<IMessageService>();
            if (messageService != null)
            {
                if (failedBuildings.Count > 0)
                    messageService.ShowMessage(string.Format(Lang.SP_SYNC_BUILDING_GEOREF_FAILED, string.Join(", ", failedBuildings)),
                        Lang.SP_SYNC_GEOREF_FAILED_TITLE, MessageType.Warning);
                if (failedMaps.Count > 0)
                    messageService.ShowMessage(string.Format(Lang.SP_SYNC_MAP_GEOREF_FAILED, string.Join(", ", failedMaps)),
                        Lang.SP_SYNC_GEOREF_FAILED_TITLE, MessageType.Warning);
            }

            PerformValueMapping(buildings.Keys);
            viewportControl?.ViewportControl.InvalidateRender();
        }

        /// <summary>
        /// Returns the building view model of a building
        /// </summary>
        /// <param name="building">The building</param>
        /// <returns>The view model, or null when the building is not shown</returns>
        internal BuildingVM GetBuildingVM(SitePlannerBuilding building)
        {
            if (building != null && buildings.TryGetValue(building, out var vm))
                return vm;
            return null;
        }

        private void AddBuilding(SitePlannerBuilding building)
        {
            var file = building.GeometryModelRes.ResourceFile;
            GeometryModel model;
            if (!projectData.GeometryModels.TryGetGeometryModel(file, out model))
            {
                try
                {
                    model = SimGeoIO.Load(file, projectData, new List<SimGeoIOError>());
                }
                catch (Exception e) when (e is IOException || e is FormatException)
                {
                    return;
                }
                projectData.GeometryModels.AddGeometryModel(model);
            }

            var reachableModels = new Dictionary<SIMULTAN.Data.Assets.ResourceFileEntry, GeometryModel>();
            SimGeometryModelCollection.GetAllReachableModels(model, reachableModels);
            if (!reachableModels.Values.Contains(model))
                reachableModels[file] = model;

            buildings.Add(building, new BuildingVM(building, reachableModels.Values.Select(x => x.Geometry).ToList(), model));
            building.PropertyChanged += Building_PropertyChanged;
        }

        private void RemoveBuilding(SitePlannerBuilding building)
        {
            var vm = buildings[building];
            foreach (var mesh in vm.Meshes)
                DetachModel(mesh);
            buildings.Remove(building);
            building.PropertyChanged -= Building_PropertyChanged;
            projectData.GeometryModels.RemoveGeometryModel(vm.GeometryModel);
        }

        /// <summary>
        /// Rebuilds the meshes of a building from its geometry. The geometry is placed by the geo-references of the
        /// building's root model (a rotation and a uniform scale fitted to the references)
        /// </summary>
        /// <returns>False when the building has no valid geo-references (it is not shown then)</returns>
        private bool UpdateBuildingMeshes(BuildingVM building)
        {
            var transform = CreateGeoReferenceTransform(building.GeometryModel.Geometry.GeoReferences
                .Select(x => new GeoRefPoint(x.Vertex.Position, x.ReferencePoint)).ToList());

            foreach (var model in building.GeometryModelToMesh.Keys.ToList())
            {
                DetachModel(building.GeometryModelToMesh[model].Item1);
                building.GeometryModelToMesh.Remove(model);
            }
            if (transform == null)
                return false;

            var color = ToColor4(GetBuildingColor(building.Building));
            foreach (var geometry in building.Models)
            {
                var (mesh, positions) = BuildingMeshGenerator.GenerateMesh(geometry, transform, color);
                if (positions.Count == 0)
                    continue;

                // The bounding box is kept in WGS84
                var wgs = positions.Select(x => projection.ToWGS(x)).ToList();
                var box = new SharpDX.BoundingBox(
                    new Vector3((float)wgs.Min(x => x.X), (float)wgs.Min(x => x.Y), (float)wgs.Min(x => x.Z)),
                    new Vector3((float)wgs.Max(x => x.X), (float)wgs.Max(x => x.Y), (float)wgs.Max(x => x.Z)));

                // The view takes the data context of a hit element as the mesh which was hit
                var model = new MeshGeometryModel3D() { Geometry = mesh };
                model.DataContext = model;
                building.GeometryModelToMesh.Add(geometry.Model, (model, box));
                AttachModel(model);
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the mesh of a map: a quad covering the map image, placed by the geo-references of the map (an affine
        /// transformation of the normalized image coordinates fitted to the references)
        /// </summary>
        /// <returns>False when the map has not enough valid geo-references (it is not shown then)</returns>
        private bool UpdateMapMesh(GeoMapVM map)
        {
            DetachModel(map.Mesh);

            var geoMap = LoadGeoMap(map.Map);
            if (geoMap == null)
                return true;

            var references = geoMap.GeoReferences.Select(x => new GeoRefPoint(new SimPoint3D(x.ImagePosition.X, x.ImagePosition.Y, 0.0), x.ReferencePoint)).ToList();
            if (!references.ValidateGeoReferences())
                return false;

            // Affine transformation (u, v) -> (x, z) from the first three references which span the image
            var r = references.Take(3).Select(x => (uv: x.OS, ws: projection.FromWGS(new SimPoint3D(x.WGS.X, x.WGS.Y, 0)))).ToList();
            double du1 = r[1].uv.X - r[0].uv.X, dv1 = r[1].uv.Y - r[0].uv.Y;
            double du2 = r[2].uv.X - r[0].uv.X, dv2 = r[2].uv.Y - r[0].uv.Y;
            double det = du1 * dv2 - du2 * dv1;
            if (Math.Abs(det) < 1e-12)
                return false;

            Func<double, double, SimPoint3D> imageToWorld = (u, v) =>
            {
                double a = ((u - r[0].uv.X) * dv2 - (v - r[0].uv.Y) * du2) / det;
                double b = ((v - r[0].uv.Y) * du1 - (u - r[0].uv.X) * dv1) / det;
                return new SimPoint3D(
                    r[0].ws.X + a * (r[1].ws.X - r[0].ws.X) + b * (r[2].ws.X - r[0].ws.X),
                    0.0,
                    r[0].ws.Z + a * (r[1].ws.Z - r[0].ws.Z) + b * (r[2].ws.Z - r[0].ws.Z));
            };

            var corners = new (double u, double v)[] { (0, 0), (1, 0), (1, 1), (0, 1) };
            var mesh = new HelixToolkit.SharpDX.Core.MeshGeometry3D()
            {
                Positions = new HelixToolkit.SharpDX.Core.Vector3Collection(),
                Normals = new HelixToolkit.SharpDX.Core.Vector3Collection(),
                TextureCoordinates = new HelixToolkit.SharpDX.Core.Vector2Collection(),
                Indices = new HelixToolkit.SharpDX.Core.IntCollection() { 0, 1, 2, 2, 3, 0 },
            };
            foreach (var (u, v) in corners)
            {
                var p = imageToWorld(u, v);
                mesh.Positions.Add(new Vector3((float)p.X, (float)p.Y, (float)p.Z));
                mesh.Normals.Add(new Vector3(0, 1, 0));
                mesh.TextureCoordinates.Add(new SharpDX.Vector2((float)u, (float)v));
            }
            // The winding has to face up (+Y) whatever the image orientation is
            if (Vector3.Cross(mesh.Positions[1] - mesh.Positions[0], mesh.Positions[2] - mesh.Positions[0]).Y < 0)
                mesh.Indices = new HelixToolkit.SharpDX.Core.IntCollection() { 0, 2, 1, 2, 0, 3 };

            map.Mesh.Geometry = mesh;
            AttachModel(map.Mesh);
            return true;
        }

        private GeoMap LoadGeoMap(SitePlannerMap map)
        {
            if (!map.GeoMapRes.Exists)
                return null;
            try
            {
                return projectData.SitePlannerManager.GetGeoMapByFile(new FileInfo(map.GeoMapRes.ResourceFile.CurrentFullPath));
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Fits the placement of a model on the earth to its geo-references: a rotation and a uniform scale which map the
        /// first spanning triangle of references onto the same points in world space
        /// </summary>
        /// <returns>The transformation from model coordinates into world space, or null when the references are not valid</returns>
        private Func<SimPoint3D, SimPoint3D> CreateGeoReferenceTransform(List<GeoRefPoint> references)
        {
            if (!references.ValidateGeoReferences())
                return null;

            var os0 = references[0].OS;
            var ws0 = projection.FromWGS(references[0].WGS);
            for (int i = 1; i < references.Count; i++)
            {
                for (int j = i + 1; j < references.Count; j++)
                {
                    var osX = references[i].OS - os0;
                    var osN = SimVector3D.CrossProduct(osX, references[j].OS - os0);
                    if (osN.Length < 1e-9)
                        continue;

                    var wsX = projection.FromWGS(references[i].WGS) - ws0;
                    var wsN = SimVector3D.CrossProduct(wsX, projection.FromWGS(references[j].WGS) - ws0);
                    if (wsN.Length < 1e-9)
                        continue;

                    double scale = wsX.Length / osX.Length;
                    var (osE1, osE2, osE3) = Frame(osX, osN);
                    var (wsE1, wsE2, wsE3) = Frame(wsX, wsN);

                    return p =>
                    {
                        var d = p - os0;
                        return ws0 + scale * (SimVector3D.DotProduct(d, osE1) * wsE1 + SimVector3D.DotProduct(d, osE2) * wsE2
                            + SimVector3D.DotProduct(d, osE3) * wsE3);
                    };
                }
            }
            return null;
        }

        private static (SimVector3D, SimVector3D, SimVector3D) Frame(SimVector3D x, SimVector3D normal)
        {
            var e1 = x;
            e1.Normalize();
            var e3 = normal;
            e3.Normalize();
            var e2 = SimVector3D.CrossProduct(e3, e1);
            return (e1, e2, e3);
        }

        private void Entities_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SynchronizeEntities();
        }

        private void Building_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SitePlannerBuilding.CustomColor))
                PerformValueMapping(new SitePlannerBuilding[] { (SitePlannerBuilding)sender });
        }

        #endregion

        #region Viewport models

        private void AttachModels(HelixToolkit.Wpf.SharpDX.Viewport3DX viewport)
        {
            foreach (var mesh in maps.Values.Where(x => x.Mesh.Geometry != null).Select(x => x.Mesh).Concat(buildings.Values.SelectMany(x => x.Meshes)))
                if (!viewport.Items.Contains(mesh))
                    viewport.Items.Add(mesh);
        }

        private void DetachModels(HelixToolkit.Wpf.SharpDX.Viewport3DX viewport)
        {
            foreach (var mesh in maps.Values.Select(x => x.Mesh).Concat(buildings.Values.SelectMany(x => x.Meshes)))
                viewport.Items.Remove(mesh);
        }

        private void AttachModel(MeshGeometryModel3D model)
        {
            if (viewportControl != null && !viewportControl.ViewportControl.Items.Contains(model))
                viewportControl.ViewportControl.Items.Add(model);
        }

        private void DetachModel(MeshGeometryModel3D model)
        {
            if (viewportControl != null && model != null)
                viewportControl.ViewportControl.Items.Remove(model);
        }

        #endregion

        #region Value mapping

        /// <summary>
        /// Colors buildings: by the active value mapping when value mapping is enabled, otherwise by their own color
        /// </summary>
        /// <param name="affectedBuildings">The buildings to color</param>
        public void PerformValueMapping(IEnumerable<SitePlannerBuilding> affectedBuildings)
        {
            foreach (var building in affectedBuildings.ToList())
            {
                var vm = GetBuildingVM(building);
                if (vm != null)
                {
                    var color = ToColor4(GetBuildingColor(building));
                    foreach (var mesh in vm.Meshes)
                        BuildingMeshGenerator.SetColor((HelixToolkit.SharpDX.Core.MeshGeometry3D)mesh.Geometry, color);
                }
            }
            viewportControl?.ViewportControl.InvalidateRender();
        }

        private SimColor GetBuildingColor(SitePlannerBuilding building)
        {
            var color = building.CustomColor;
            var mapping = sitePlannerProject.ActiveValueMapping;
            if (sitePlannerProject.IsValueMappingEnabled && mapping != null)
            {
                int index = GetValueMappingIndex(building);
                // Buildings without an index are drawn as a faint grey
                color = index >= 0 ? mapping.ApplyMapping(index, parentVM.ValueMappingWidgetVM.TimelineCurrent) : SimColor.FromArgb(5, 150, 150, 150);
            }

            if (building == SelectedBuilding)
                color = SimColor.FromArgb(255, (byte)((color.R + 0) / 2), (byte)((color.G + 120) / 2), (byte)((color.B + 215) / 2));
            return color;
        }

        /// <summary>
        /// The index of a building in the value mapping table: the instance value of the parameter-to-geometry parameter
        /// of the component attached to the building, counted from 1
        /// </summary>
        /// <returns>The index (counted from 0), or -1 when the building has no index</returns>
        private int GetValueMappingIndex(SitePlannerBuilding building)
        {
            var toGeoTax = ReservedParameterKeys.GetReservedParameter(projectData.Taxonomies, ReservedParameterKeys.RP_PARAM_TO_GEOMETRY);
            var placement = projectData.ComponentGeometryExchange.GetPlacements(building).FirstOrDefault();
            if (placement?.Instance?.Component != null)
            {
                var geoParameter = placement.Instance.Component.Parameters.FirstOrDefault(x => x.NameTaxonomyEntry.HasTaxonomyEntry &&
                    x.NameTaxonomyEntry.TaxonomyEntryReference.Target == toGeoTax) as SimDoubleParameter;
                if (geoParameter != null && geoParameter.Value >= 1)
                    return (int)Convert.ToDouble(placement.Instance.InstanceParameterValuesPersistent[geoParameter]) - 1;
            }
            return -1;
        }

        private void SubscribeValueMapping()
        {
            if (subscribedValueMapping != null)
                subscribedValueMapping.ValueMappingChanged -= ActiveValueMapping_ValueMappingChanged;
            subscribedValueMapping = sitePlannerProject.ActiveValueMapping;
            if (subscribedValueMapping != null)
                subscribedValueMapping.ValueMappingChanged += ActiveValueMapping_ValueMappingChanged;
        }

        private void SitePlannerProject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SitePlannerProject.ActiveValueMapping))
            {
                SubscribeValueMapping();
                PerformValueMapping(buildings.Keys);
            }
            else if (e.PropertyName == nameof(SitePlannerProject.IsValueMappingEnabled))
            {
                PerformValueMapping(buildings.Keys);
            }
        }

        private void ActiveValueMapping_ValueMappingChanged(object sender)
        {
            PerformValueMapping(buildings.Keys);
        }

        private void ValueMappingTool_TimelineChanged(object sender, EventArgs e)
        {
            PerformValueMapping(buildings.Keys);
        }

        private static Color4 ToColor4(SimColor color)
        {
            return new Color4(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, color.A / 255.0f);
        }

        #endregion

        #region Selection and property editor

        /// <summary>
        /// Selects the building or map shown by a mesh
        /// </summary>
        /// <param name="mesh">The mesh, or null to clear the selection</param>
        public void SetSelectedObject(MeshGeometryModel3D mesh)
        {
            var building = buildings.Values.FirstOrDefault(x => mesh != null && x.Meshes.Contains(mesh));
            var map = maps.Values.FirstOrDefault(x => mesh != null && x.Mesh == mesh);

            SelectedBuilding = building?.Building;
            SelectedMap = building == null ? map?.Map : null;
        }

        /// <summary>
        /// Opens the geometry of a double-clicked building in the geometry viewer
        /// </summary>
        /// <param name="mesh">The double-clicked mesh</param>
        public void ModelDoubleClicked(MeshGeometryModel3D mesh)
        {
            var building = buildings.Values.FirstOrDefault(x => x.Meshes.Contains(mesh));
            if (building != null)
            {
                servicesProvider.GetService<IGeometryViewerService>()?.Open(building.Building.GeometryModelRes.ResourceFile, OpenMode.Default, projectData);
            }
        }

        /// <summary>
        /// Shows the selected building and map in the property editor. Clears the editor when nothing is selected and the
        /// editor shows site planner items only
        /// </summary>
        public void CreatePropertyItems()
        {
            var propertyEditorService = servicesProvider.GetService<IPropertyEditorService>();
            if (propertyEditorService == null)
                return;

            var groups = new List<PropertyItemsGroup>();
            if (SelectedBuilding != null)
            {
                var exchange = projectData.ComponentGeometryExchange;
                var propertyVM = new BuildingPropertyVM(SelectedBuilding, servicesProvider, exchange);
                var group = new PropertyItemsGroup(Lang.SP_BUILDING, SITEPLANNER_KEY,
                    new List<object>() { new SitePlannerBuildingTypeDescriptor(propertyVM, exchange, SelectedBuilding, propertyEditorService) });
                group.PropertyItemsFactory = new InstanceParameterPropertyItemFactory();
                groups.Add(group);
            }
            if (SelectedMap != null)
            {
                groups.Add(new PropertyItemsGroup(Lang.SP_GEOMAP, SITEPLANNER_KEY, new List<object>() { new GeoMapPropertyVM(SelectedMap, servicesProvider) }));
            }

            if (groups.Count > 0)
                propertyEditorService.SetItems(groups, true);
            else if (propertyEditorService.Items != null && propertyEditorService.Items.All(x => x.Key.Equals(SITEPLANNER_KEY)))
                propertyEditorService.ClearItems();
        }

        #endregion

        #region Camera

        /// <summary>
        /// Converts a point from world space into WGS84 (X = longitude, Y = latitude, Z = height)
        /// </summary>
        /// <param name="point">The point in world space</param>
        /// <returns>The point in WGS84</returns>
        public Point3D FromWSToWGS(Point3D point)
        {
            var wgs = projection.ToWGS(new SimPoint3D(point.X, point.Y, point.Z));
            return new Point3D(wgs.X, wgs.Y, wgs.Z);
        }

        /// <summary>
        /// Converts a point from WGS84 (X = longitude, Y = latitude, Z = height) into world space
        /// </summary>
        /// <param name="point">The point in WGS84</param>
        /// <returns>The point in world space</returns>
        internal SimPoint3D FromWGSToWS(SimPoint3D point)
        {
            return projection.FromWGS(point);
        }

        /// <summary>
        /// Frames the selected building or map in the viewport
        /// </summary>
        public void ZoomToSelection()
        {
            Rect3D? bounds = null;
            var building = GetBuildingVM(SelectedBuilding);
            if (building != null && building.Meshes.Count > 0)
                bounds = BoundsOf(building.Meshes);
            else if (SelectedMap != null && maps.TryGetValue(SelectedMap, out var map) && map.Mesh.Geometry != null)
                bounds = BoundsOf(new List<MeshGeometryModel3D>() { map.Mesh });

            if (bounds != null && viewportControl != null)
            {
                viewportControl.ZoomTo(bounds.Value);
                UpdateTileManager();
                UpdateCameraTarget = true;
            }
        }

        private void ZoomToAll()
        {
            var meshes = buildings.Values.SelectMany(x => x.Meshes).Concat(maps.Values.Where(x => x.Mesh.Geometry != null).Select(x => x.Mesh)).ToList();
            if (meshes.Count > 0)
            {
                var bounds = BoundsOf(meshes);
                var center = new Point3D(bounds.X + bounds.SizeX / 2, bounds.Y + bounds.SizeY / 2, bounds.Z + bounds.SizeZ / 2);
                double distance = Math.Max(100, new Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ).Length * 2);
                var lookDirection = new Vector3D(0, -distance, -distance);
                Camera.LookAt(center, lookDirection, Camera.UpDirection, 0);
            }
        }

        private static Rect3D BoundsOf(IEnumerable<MeshGeometryModel3D> meshes)
        {
            var boxes = meshes.Select(x => x.Geometry.Bound).ToList();
            var min = new Point3D(boxes.Min(x => x.Minimum.X), boxes.Min(x => x.Minimum.Y), boxes.Min(x => x.Minimum.Z));
            var max = new Point3D(boxes.Max(x => x.Maximum.X), boxes.Max(x => x.Maximum.Y), boxes.Max(x => x.Maximum.Z));
            return new Rect3D(min, new Size3D(max.X - min.X, max.Y - min.Y, max.Z - min.Z));
        }

        /// <summary>
        /// Creates the tile manager for the viewport of <see cref="ViewportControl"/> and shows the tiles around the camera
        /// target
        /// </summary>
        public void UpdateTileManager()
        {
            if (viewportControl == null)
                return;

            if (TileManager == null)
                TileManager = new DynamicTileManager(viewportControl.ViewportControl, projection, DynamicTileManager.AllowedTileSources.First());

            var target = Camera.Position + Camera.LookDirection;
            TileManager.Update(new SimPoint3D(target.X, target.Y, target.Z), Camera.LookDirection.Length);
        }

        /// <summary>
        /// Makes a point the camera target (the center the camera rotates around) without moving the camera
        /// </summary>
        /// <param name="target">The new target in world space</param>
        public void SetCameraTarget(Point3D target)
        {
            var lookDirection = target - Camera.Position;
            if (lookDirection.Length > 0)
                Camera.LookDirection = lookDirection;
            UpdateCameraTarget = false;
            UpdateTileManager();
        }

        /// <summary>
        /// Starts panning the camera with the mouse
        /// </summary>
        public void StartPanning()
        {
            IsPanning = true;
        }

        /// <summary>
        /// Stops panning the camera with the mouse
        /// </summary>
        public void StopPanning()
        {
            IsPanning = false;
            UpdateCameraTarget = true;
        }

        /// <summary>
        /// Moves the camera parallel to the ground so the ground follows the mouse
        /// </summary>
        /// <param name="delta">The mouse movement in pixels</param>
        public void PanCamera(Vector delta)
        {
            if (viewportControl == null || viewportControl.ViewportControl.ActualHeight <= 0)
                return;

            // World units per pixel at the distance of the camera target (45 degrees field of view)
            double unitsPerPixel = Camera.LookDirection.Length * 2 * Math.Tan(Math.PI / 8) / viewportControl.ViewportControl.ActualHeight;

            var right = Vector3D.CrossProduct(Camera.LookDirection, Camera.UpDirection);
            right.Y = 0;
            var forward = Vector3D.CrossProduct(Camera.UpDirection, right);
            forward.Y = 0;
            if (right.Length == 0 || forward.Length == 0)
                return;
            right.Normalize();
            forward.Normalize();

            Camera.Position = Camera.Position + (-delta.X * unitsPerPixel) * right + (delta.Y * unitsPerPixel) * forward;
            UpdateTileManager();
        }

        #endregion
    }
}
