/*
 * Mirrors one or more geometry models into renderable point, line, mesh and proxy models for a 3D
 * viewport, and keeps those models current as geometry, selection, visibility, colour and user
 * settings change. Geometry changes arrive as model events, flow through ReplaceGeometryModel and
 * UpdateGeometryStructure, and end in UpdateGeometryData, which rebuilds each model's render
 * models and then the shared manipulation models. A dictionary of render hints is the shared
 * state: while a transform runs, the affected elements are left out of their model's meshes and
 * drawn in the shared manipulation meshes, so only those small meshes need rebuilding during a
 * drag. Offset surfaces get separate meshes, built on the dispatcher thread and keyed by model
 * data. Selection changes also rebuild the property editor groups, and the camera commands align,
 * zoom and remember the plane of the last aligned face.
 */
using GeometryViewer.Algorithms.Converter;
using GeometryViewer.Model;
using GeometryViewer.Model.Rendering;
using GeometryViewer.View.ColoringEffects;
using GeometryViewer.View.PropertyEditor;
using GeometryViewer.View.Viewport;
using GeometryViewer.View.Viewport.Operations;
using HelixToolkit.SharpDX.Core;
using HelixToolkit.SharpDX.Core.Model;
using HelixToolkit.Wpf.SharpDX;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Exchange;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.PropertyEditor.InstanceParameters;
using SIMULTAN.UI.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Plane = SharpDX.Plane;
using Camera = HelixToolkit.Wpf.SharpDX.Camera;
using PerspectiveCamera = HelixToolkit.Wpf.SharpDX.PerspectiveCamera;

namespace GeometryViewer.View
{
    /// <summary>
    /// Custom VM for the viewport, since HelixToolkit does not support shared viewmodels
    /// see https://github.com/helix-toolkit/helix-toolkit/wiki/Quick-Start#mvvm-scenario
    /// </summary>
    public class CustomViewportVM : ViewModelBase
    {
        /// <summary>
        /// Holds one bit for each kind of rendered primitive. All equals Points | Lines | Faces (1
        /// + 2 + 4 = 7), so a combined mask compares equal to All once every kind has been seen,
        /// which lets AffectedFromGeometry stop early.
        /// </summary>
        [Flags]
        private enum AffectedGeometryType : int
        {
            None = 0,
            Points = 1,
            Lines = 2,
            Faces = 4,
            All = 7,
        }

        /// <summary>
        /// Holds per-geometry flags kept in geometryHints. Manipulating moves an element out of its
        /// model's meshes and into the shared manipulation meshes.
        /// </summary>
        [Flags]
        private enum RenderHints : int
        {
            None = 0,
            Manipulating = 1,
        }

        /// <summary>
        /// Captured from the thread that runs the constructor. UpdateOffsetGeometry runs
        /// synchronously on this dispatcher, so the offset collections are changed on that thread
        /// whichever thread raised the event.
        /// </summary>
        private Dispatcher dispatcher;
        /// <summary>
        /// Observed for Add and Remove only. Any other collection action throws in
        /// Models_CollectionChanged.
        /// </summary>
        private ObservableCollection<GeometryModel> models;
        /// <summary>
        /// The plane of the face the view was last aligned to
        /// </summary>
        private Plane? lastDrawPlane;
        /// <summary>
        /// Maps geometry to its active hints. An entry exists only while at least one flag is set,
        /// because RemoveHint deletes entries that drop to None. The manipulation meshes are built
        /// solely from this dictionary.
        /// </summary>
        private Dictionary<BaseGeometry, RenderHints> geometryHints;
        /// <summary>
        /// Created once with ConvertEmpty(null), so they belong to no model. They sit at index 0 of
        /// the four render collections and show only hinted (manipulated) geometry.
        /// </summary>
        private (PointGeometryModel3D PointGeometry, LineGeometryModel3D LineGeometry, MeshGeometryModel3D MeshGeometry, MeshGeometryModel3D ProxyGeometry) manipulationGeometries;
        /// <summary>
        /// Set when a colour or visibility change arrives while the model is not handling
        /// consistency. It is consumed by Model_BatchOperationFinished and cleared by every
        /// UpdateGeometryStructure call.
        /// </summary>
        private bool updateColorsAfterBatch;
        /// <summary>
        /// Lower bound for each axis of the zoom box in OnZoomSelected. For example, a single
        /// selected vertex has zero extent, and its box becomes 1 x 1 x 1.
        /// </summary>
        private double minZoomSize = 1d;

        /// <summary>
        /// The parent ViewModel
        /// </summary>
        public MainWindowVM ParentVM { get; private set; }

        /// <summary>
        /// The View Model of the viewport overlay
        /// </summary>
        public ViewportOverlayVM OverlayVM { get; private set; }

        #region Move/Stretch/Rotation Operations

        /// <summary>
        /// Move Operation for the geometry
        /// </summary>
        public MoveOperation MoveOperation { get; private set; }

        /// <summary>
        /// Scale Operation for the geometry. Includes scaling of the vertices
        /// </summary>
        public ScaleOperation ScaleOperation { get; private set; }

        /// <summary>
        /// Rotation Operation for the geometry
        /// </summary>
        public RotateOperation RotateOperation { get; private set; }

        /// <summary>
        /// The operation handling selection of the individual geometry
        /// </summary>
        public SelectOperation SelectOperation { get; private set; }

        /// <summary>
        /// The operation handling extruding of faces
        /// </summary>
        public ExtrudeOperation ExtrudeOperation { get; private set; }

        /// <summary>
        /// The operation handling connecting edges and vertices
        /// </summary>
        public ConnectOperation ConnectOperation { get; private set; }

        /// <summary>
        /// The operation handling drawing new geometry
        /// </summary>
        public DrawPolylineOperation DrawPolylineOperation { get; private set; }

        /// <summary>
        /// The operation handling drawing new rectangle geometry
        /// </summary>
        public DrawRectOperation DrawRectangleOperation { get; private set; }

        /// <summary>
        /// The operation for drawing circles
        /// </summary>
        public DrawCircleOperation DrawCircleOperation { get; private set; }

        /// <summary>
        /// The operation to delete individual geometry
        /// </summary>
        public DeleteOperation DeleteOperation { get; private set; }

        /// <summary>
        /// The operation to copy and paste geometry
        /// </summary>
        public CopyPasteOperation CopyPasteOperation { get; private set; }

        /// <summary>
        /// The operation that splits geometry
        /// </summary>
        public SplitOperation SplitOperation { get; private set; }

        /// <summary>
        /// The operation that unsplits geoemtry at a split vertex
        /// </summary>
        public UnsplitOperation UnsplitOperation { get; private set; }

        /// <summary>
        /// The operation to split a face
        /// </summary>
        public SplitFaceOperation SplitFaceOperation { get; private set; }
        #endregion

        /// <inheritdoc cref="GeometryTransformOperation.TransformRange"/>
        private GeometryTransformRange transformRange;
        /// <summary>
        /// The range in which geometry may be transformed
        /// </summary>
        public GeometryTransformRange TransformRange
        {
            // Returns the value stored here, which is kept in step with the static
            // GeometryTransformOperation.TransformRange by the setter.
            get { return transformRange; }
            // Only a real change is copied into the static
            // GeometryTransformOperation.TransformRange, so every transform operation picks up the
            // same range, and only then is a change raised.
            set
            {
                if (transformRange != value)
                {
                    transformRange = value;
                    GeometryTransformOperation.TransformRange = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <inheritdoc cref="lastDrawPlane"/>
        /// determines the plane the selected face lies in as long as the viewport camera has not been changed
        public Plane? LastDrawPlane
        {
            get
            {
                // The reversed look direction points from the target back toward the camera. Right
                // after OnAlignView this equals the face normal, so the dot product is 1.
                Vector3D camera_vector = -Camera.LookDirection;
                camera_vector.Normalize();
                // The stored plane is discarded once the view turns away from it. A dot product
                // below 0.99 means about 8 degrees of deviation. Clearing happens inside the
                // getter and is permanent, so turning the camera back does not restore the plane.
                if (lastDrawPlane != null && Vector3D.DotProduct(lastDrawPlane.Value.Normal.ToVector3D(), camera_vector) < 0.99) lastDrawPlane = null;
                return lastDrawPlane;
            }
        }

        /// <summary>
        /// The title of the greometry viewport
        /// </summary>
        public string Title
        {
            // Reads the root model's name on each access; RootModel_PropertyChanged raises the
            // change notification for it.
            get => this.ParentVM.RootModel.Name;
        }

        /// <summary>
        /// Is the mesh geometry transparent?
        /// </summary>
        public bool IsMeshGeomteryTransparent => UserSettings.Instance.GeometryTransparency < 1f;

        /// <summary>
        /// Is a viewport operation ongoing?
        /// </summary>
        public bool IsOperationOngoing { get; set; }

        /// <summary>
        /// Reads the global user setting directly; UserSettings_PropertyChanged re-raises the
        /// notification when the setting changes.
        /// </summary>
        public bool InfiniteZoomEnabled => UserSettings.Instance.IsInfiniteZoomEnabled;

        /// <summary>
        /// Cache for the conversion of faces
        /// </summary>
        public GeometryConversionCache<Face> GeometryCache { get; private set; }
        /// <summary>
        /// Cache for the conversion of offset faces
        /// </summary>
        public GeometryConversionCache<OffsetFace> OffsetGeometryCache { get; private set; }

        /// <summary>
        /// A collection of all rendered geometries
        /// </summary>
        public Dictionary<GeometryModel, RenderingGeometry> ModelGeometries { get; }

        /// <summary>
        /// The collection of all models used for the manipulation of geometry
        /// </summary>
        public ObservableCollection<MeshGeometryModel3D> MeshGeometryModels { get; private set; }
        /// <summary>
        /// The collection of all lines used for the manipulation of geometry
        /// </summary>
        public ObservableCollection<LineGeometryModel3D> LineGeometryModels { get; private set; }
        /// <summary>
        /// the collection of all proxy geometries
        /// </summary>
        public ObservableCollection<MeshGeometryModel3D> ProxyGeometryModels { get; private set; }
        /// <summary>
        /// The collection of all points used for the manipulation of geometry
        /// </summary>
        public ObservableCollection<PointGeometryModel3D> PointGeometryModels { get; private set; }

        /// <summary>
        /// A lookup dictionary which maps geometry models (<see cref="ModelGeometries"/>) to "offset models" (<see cref="OffsetGeometries"/>)
        /// </summary>
        public Dictionary<GeometryModelData, (MeshGeometryModel3D, LineGeometryModel3D)> OffsetSurfaceLookup { get; private set; }
        /// <summary>
        /// The collection of all models which display offset geometry
        /// </summary>
        public ObservableCollection<MeshGeometryModel3D> OffsetGeometries { get; private set; }
        /// <summary>
        /// The collection of all lines which display offset geometry
        /// </summary>
        public ObservableCollection<LineGeometryModel3D> OffsetLineGeometries { get; private set; }

        /// <summary>
        /// Gets the size to use for point rendering
        /// </summary>
        public Size PointSize => UserSettings.Instance.PointSize;

        /// <summary>
        /// The effects manager used for the HelixToolkit viewport
        /// </summary>
        public EffectsManager EffectManager { get; private set; }
        /// <summary>
        /// The render technique used for the HelixToolkit viewport
        /// </summary>
        public IRenderTechnique RenderTechnique { get; private set; }
        #region Camera
        /// <inheritdoc cref="CustomViewportVM.Camera"/>
        private PerspectiveCamera perspectiveCamera;
        /// <summary>
        /// The current camera
        /// </summary>
        public Camera Camera => perspectiveCamera;
        #endregion

        /// <summary>
        /// The viewport control
        /// </summary>
        public Viewport3DX ViewportControl { get; set; }

        /// <summary>
        /// The selection model associated with this viewport
        /// </summary>
        public GeometrySelectionModel SelectionModel => ParentVM.SelectionModel;

        /// <summary>
        /// Returns the visibility of the offset surfaces
        /// </summary>
        public Visibility ShowOffsetSurfaces => UserSettings.Instance.ShowOffsetSurfaces ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// The color effects applied to the rendered geometry
        /// </summary>
        public List<IColorEffect> ColorEffects { get; }

        #region Commands

        /// <summary>
        /// Command for selecting all geometry
        /// </summary>
        public ICommand SelectAllCommand { get; private set; }

        /// <summary>
        /// Method for selecting all geometry without the selection filters applied
        /// </summary>
        public ICommand SelectAllNoFilterCommand { get; private set; }

        /// <summary>
        /// Command for aligning the viewport
        /// </summary>
        public ICommand AlignViewCommand { get; private set; }

        /// <summary>
        /// Command for zooming to all geometry
        /// </summary>
        public ICommand ZoomToAllCommand { get; private set; }

        /// <summary>
        /// Bound to OnZoomSelected in the constructor.
        /// </summary>
        public ICommand ZoomSelectedCommand { get; private set; }

        /// <summary>
        /// Command for flipping the normals of faces
        /// </summary>
        public ICommand FlipNormalCommand { get; private set; }

        /// <summary>
        /// Command for opening the paste-special menu of the viewport
        /// </summary>
        public ICommand PasteSpecialCommand { get; private set; }
        #endregion

        /// <summary>
        /// True while the paste-special menu of the viewport is open
        /// </summary>
        public bool IsPasteSpecialMenuOpen
        {
            // Backed by isPasteSpecialMenuOpen; PasteSpecialCommand sets it to true.
            get { return this.isPasteSpecialMenuOpen; }
            set
            {
                // The change notification is raised on every assignment, even when the value does
                // not change.
                this.isPasteSpecialMenuOpen = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Backing field for IsPasteSpecialMenuOpen.
        /// </summary>
        private bool isPasteSpecialMenuOpen;

        /// <summary>
        /// Factory used to create the items of the property groups
        /// </summary>
        private static IPropertyItemsFactory PropertyItemsFactory { get; } = new InstanceParameterItemFactory();

        /// <summary>
        /// Creates a new instance of the custom viewport VM
        /// </summary>
        /// <param name="models">The models to start with. One model must contain all geometry</param>
        /// <param name="parentVM">The parent VM</param>
        public CustomViewportVM(ObservableCollection<GeometryModel> models, MainWindowVM parentVM)
        {
            // Assigned first, because SelectionModel reads ParentVM.SelectionModel, and later
            // constructor steps and the initial structure update depend on it.
            this.ParentVM = parentVM;

            // Passed, in this order, to every conversion call, so both effects take part in
            // colouring each point, line, face and proxy.
            this.ColorEffects = new List<IColorEffect>()
            {
                new GeometryColorColorEffect(),
                new ValueMappingColorEffect(this, parentVM.ValueMappingVM),
            };

            this.OffsetSurfaceLookup = new Dictionary<GeometryModelData, (MeshGeometryModel3D, LineGeometryModel3D)>();

            // Effects manager and technique for the viewport; the per-vertex colour shader lets
            // the converter colour each element individually.
            this.EffectManager = new CustomEffectsManager();
            this.RenderTechnique = this.EffectManager[CustomShaderNames.PerVertexColorShader];
            // Starts 25 units up the Z axis, looking at the origin. The length of LookDirection
            // (25) also serves as the camera distance that OnAlignView keeps.
            this.perspectiveCamera = new PerspectiveCamera
            {
                Position = new Point3D(0, 0, 25),
                LookDirection = new Vector3D(0, 0, -25),
                UpDirection = new Vector3D(0, 1, 0),
                NearPlaneDistance = 0.1,
                FarPlaneDistance = 1000d
            };
            // Taken from the constructing thread, which must be the thread that owns the bound
            // collections.
            this.dispatcher = Dispatcher.CurrentDispatcher;

            this.models = models;
            // Later adds and removes on the models collection create or drop render models through
            // ReplaceGeometryModel.
            this.models.CollectionChanged += this.Models_CollectionChanged;
            this.geometryHints = new Dictionary<BaseGeometry, RenderHints>();

            this.GeometryCache = new GeometryConversionCache<Face>();
            this.OffsetGeometryCache = new GeometryConversionCache<OffsetFace>();

            this.ModelGeometries = new Dictionary<GeometryModel, RenderingGeometry>();

            // A model-less empty conversion supplies the four shared manipulation models.
            var m = GeometryToMeshConverter.ConvertEmpty(null);
            this.manipulationGeometries = (m.PointGeometry, m.LineGeometry, m.MeshGeometry, m.ProxyGeometry);
            // Transparency follows the user setting at creation; later setting changes are applied
            // in UserSettings_PropertyChanged.
            this.manipulationGeometries.MeshGeometry.IsTransparent = this.IsMeshGeomteryTransparent;

            // Each render collection begins with its manipulation model. Per-model entries are
            // appended after it in UpdateGeometryStructure.
            MeshGeometryModels = new ObservableCollection<MeshGeometryModel3D>() { this.manipulationGeometries.MeshGeometry };
            ProxyGeometryModels = new ObservableCollection<MeshGeometryModel3D>() { this.manipulationGeometries.ProxyGeometry };
            LineGeometryModels = new ObservableCollection<LineGeometryModel3D>() { this.manipulationGeometries.LineGeometry };
            PointGeometryModels = new ObservableCollection<PointGeometryModel3D>() { this.manipulationGeometries.PointGeometry };

            this.OffsetGeometries = new ObservableCollection<MeshGeometryModel3D>();
            this.OffsetLineGeometries = new ObservableCollection<LineGeometryModel3D>();

            // Each command ignores its parameter and calls the matching handler.
            this.SelectAllCommand = new LCommand(x => this.OnSelectAll());
            this.SelectAllNoFilterCommand = new LCommand(x => this.OnSelectAllNoFilter());
            this.AlignViewCommand = new LCommand(x => this.OnAlignView());
            this.ZoomToAllCommand = new LCommand(x => this.OnZoomAll());
            this.ZoomSelectedCommand = new LCommand(x => this.OnZoomSelected());
            this.FlipNormalCommand = new LCommand(x => this.OnFlipNormal());
            this.PasteSpecialCommand = new LCommand(x => this.IsPasteSpecialMenuOpen = true);

            // Treats every initial model as newly added. With old data null, this subscribes the
            // model events, builds offset meshes and creates the model's render models.
            foreach (var model in models)
            {
                this.ReplaceGeometryModel(model, null, model.Geometry);
                model.Replaced += this.GeometryModel_Replaced;
            }

            // Selection changes rebuild the affected render data and the property editor.
            this.SelectionModel.SelectionChanged += this.SelectionModel_SelectionChanged;
            this.SelectionModel.ActiveChanged += this.SelectionModel_ActiveChanged;
            // Association changes only refresh the property editor, and only when selected
            // geometry is involved.
            this.ParentVM.ProjectData.ComponentGeometryExchange.AssociationChanged += ComponentGeometryExchange_AssociationChanged;
            
            // Runs a second full structure pass. The render models already exist, so ContainsKey
            // skips creation, and only the PropertyChanged subscriptions and the render data are
            // redone.
            this.UpdateGeometryStructure(this.models.Select(x => (x, x.Geometry)), null, AffectedGeometryType.All);

            // Operations are built after the render models exist and receive this view-model to
            // reach the selection, camera and caches.
            this.OverlayVM = new ViewportOverlayVM(this);
            this.MoveOperation = new MoveOperation(this);
            this.ScaleOperation = new ScaleOperation(this);
            this.RotateOperation = new RotateOperation(this);
            this.SelectOperation = new SelectOperation(this);
            this.ExtrudeOperation = new ExtrudeOperation(this);
            this.ConnectOperation = new ConnectOperation(this);
            this.DeleteOperation = new DeleteOperation(this);
            this.CopyPasteOperation = new CopyPasteOperation(this);
            this.SplitOperation = new SplitOperation(this);
            this.UnsplitOperation = new UnsplitOperation(this);
            this.SplitFaceOperation = new SplitFaceOperation(this);
            this.DrawPolylineOperation = new DrawPolylineOperation(this);
            this.DrawRectangleOperation = new DrawRectOperation(this);
            this.DrawCircleOperation = new DrawCircleOperation(this);

            // Transform start and finish events add and remove the Manipulating hint on the
            // affected geometry, which moves it between the per-model meshes and the manipulation
            // meshes.
            this.MoveOperation.TransformStarted += this.TransformOperation_Started;
            this.MoveOperation.TransformFinished += this.TransformOperation_Finished;
            this.ScaleOperation.TransformStarted += this.TransformOperation_Started;
            this.ScaleOperation.TransformFinished += this.TransformOperation_Finished;
            this.RotateOperation.TransformStarted += this.TransformOperation_Started;
            this.RotateOperation.TransformFinished += this.TransformOperation_Finished;
            this.DrawCircleOperation.TransformFinished += this.TransformOperation_Finished;
            this.DrawCircleOperation.TransformFinished += this.TransformOperation_Finished;

            // Global settings subscription; Dispose removes it.
            UserSettings.Instance.PropertyChanged += UserSettings_PropertyChanged;
            this.ParentVM.RootModel.PropertyChanged += this.RootModel_PropertyChanged;
        }

        /// <summary>
        /// Handles association changes raised by the project's exchange.
        /// </summary>
        private void ComponentGeometryExchange_AssociationChanged(object sender, IEnumerable<BaseGeometry> affected_geometry)
        {
            // Refreshes the property editor only when at least one affected element is selected,
            // since only selected geometry appears there.
            if (affected_geometry.Intersect(this.SelectionModel.SelectedGeometry).Count() > 0)
            {
                this.UpdatePropertyEditor();
            }
        }

        #region Events
        /// <summary>
        /// Keeps Title in step with the root model's name.
        /// </summary>
        private void RootModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Name change is forwarded; other root model properties are ignored.
            if (e.PropertyName.Equals(nameof(MainWindowVM.RootModel.Name))) NotifyPropertyChanged(nameof(this.Title));
        }

        /// <summary>
        /// Toggles the orientation of every selected face.
        /// </summary>
        private void OnFlipNormal()
        {
            // Hands keyboard focus back to the viewport control.
            Keyboard.Focus(this.ViewportControl);

            // This is a lazy query, so it is evaluated again by Count, First and the loop; the
            // selection must not change in between.
            var selected_faces = this.SelectionModel.SelectedGeometry.Where(x => x is Face).Select(x => x as Face);
            if (selected_faces.Count() > 0)
            {
                // The batch is opened only on the first face's model, and all flips run while it
                // is open, so its listeners see one batch end instead of one event per face.
                var parent_model = selected_faces.First().ModelGeometry;
                parent_model.StartBatchOperation();
                // Forward becomes Backward, and any other value becomes Forward.
                foreach (var face in selected_faces) face.Orientation = face.Orientation == GeometricOrientation.Forward ? GeometricOrientation.Backward : GeometricOrientation.Forward;
                parent_model.EndBatchOperation();
            }

        }

        /// <summary>
        /// Turns the camera to look straight at the active face and records that face's plane.
        /// </summary>
        private void OnAlignView()
        {
            Keyboard.Focus(this.ViewportControl);

            // Does nothing unless the active geometry is a face.
            if (this.SelectionModel.ActiveGeometry is Face face)
            {
                // Looking against the face normal shows the front side of the face.
                SimVector3D normal = -face.Normal;
                SimVector3D up = new SimVector3D(0, 1, 0);
                // When the normal is within about 8 degrees of the world Y axis, world up is
                // nearly parallel to the view, so the up vector is built from the first boundary
                // edge instead.
                if (Math.Abs(SimVector3D.DotProduct(face.Normal, new SimVector3D(0, 1, 0))) > 0.99)
                {
                    var secondaryDirection = face.Boundary.Edges[0].Direction();
                    // The cross product of the view direction and an in-plane edge direction lies
                    // in the face plane and is perpendicular to that edge.
                    up = SimVector3D.CrossProduct(normal, secondaryDirection);
                    up.Normalize();
                }
                else
                {
                    // (n x up) x n keeps the part of world up that is perpendicular to the view.
                    // Example: face normal (0,0,1) gives n = (0,0,-1); n x up = (1,0,0); (1,0,0) x
                    // n = (0,1,0), so up stays (0,1,0).
                    up = SimVector3D.CrossProduct(SimVector3D.CrossProduct(normal, up), normal);
                    up.Normalize();
                }

                // Keeps the current camera distance, so aligning turns the view without zooming.
                var dist = Camera.LookDirection.Length;
                var dir = Camera.LookDirection.ToSimVector3D();
                dir.Normalize();
                // Both dot products near 1 mean the camera already has this up vector and
                // direction.
                var upDot = SimVector3D.DotProduct(Camera.UpDirection.ToSimVector3D(), up);
                var normalDot = SimVector3D.DotProduct(dir, normal);

                //prevent camera flip
                if (upDot > 0.9999999 && normalDot > 0.9999999) normal = -normal;

                // Animates to the face centre over 500 ms, with the camera placed dist units back
                // along the new direction.
                Camera.LookAt((face.Center()).ToPoint3D(), (normal * dist).ToVector3D(), up.ToVector3D(), 500d);

                // The plane passes through the first boundary vertex with the face normal.
                // LastDrawPlane returns it until the camera turns away.
                lastDrawPlane = new Plane(face.Boundary.Edges[0].StartVertex.Position.ToVector3(), face.Normal.ToVector3());
            }
        }

        /// <summary>
        /// Frames the bounds of all of the parent's models over a 500 ms animation.
        /// </summary>
        private void OnZoomAll()
        {
            // Combined boundary of every model's geometry.
            var bounds = this.ParentVM.Models.Select(x => x.Geometry).Boundary(false);
            this.perspectiveCamera.ZoomExtents(this.ViewportControl, bounds.ToRect3D(), 500d);
        }

        /// <summary>
        /// Zoom to the current selection
        /// </summary>
        public void OnZoomSelected()
        {
            // Bounds of the current selection.
            var bounds = ParentVM.SelectionModel.SelectedGeometry.Boundary(false);

            //Change the bounds if they are too small
            bounds.SizeX = Math.Max(bounds.SizeX, minZoomSize);
            // Each axis is raised to minZoomSize independently, so a flat face keeps its two real
            // extents and gains a depth of 1.
            bounds.SizeY = Math.Max(bounds.SizeY, minZoomSize);
            // Same lower bound for depth.
            bounds.SizeZ = Math.Max(bounds.SizeZ, minZoomSize);

            // Zooming is skipped when any extent is infinite, which leaves the camera unchanged.
            if (!(double.IsInfinity(bounds.SizeX) || double.IsInfinity(bounds.SizeY) || double.IsInfinity(bounds.SizeZ)))
                this.perspectiveCamera.ZoomExtents(this.ViewportControl, bounds.ToRect3D(), 500d);
        }

        /// <summary>
        /// Inavlidate the color of the geometry in the viewport
        /// </summary>
        public void InvalidateColor()
        {
            // Recomputes every model's points, lines, faces and proxies with the current colour
            // effects. Manipulation meshes are left alone, and no render invalidation is
            // requested.
            foreach (var model in models)
            {
                // Passing All re-converts all three primitive kinds of this model.
                this.UpdateGeometryData(AffectedGeometryType.All, model);
                this.UpdateProxyGeometryData(model);
            }
        }

        #region Selection Model Events
        /// <summary>
        /// Rebuilds render data for the primitive kinds touched by the selection change.
        /// </summary>
        private void SelectionModel_SelectionChanged(object sender, GeometrySelectionModel.SelectionChangedEventArgs args)
        {
            // Changes caused by the active geometry are handled by SelectionModel_ActiveChanged,
            // so only the property editor is refreshed for them.
            if (args.Reason != GeometrySelectionModel.SelectionChangedReason.ActiveGeometryChanged)
            {
                var affected = AffectedGeometryType.None;
                // Added and Removed may be null, so each is merged only when present.
                if (args.Added != null) affected |= this.AffectedFromGeometry(args.Added);
                if (args.Removed != null) affected |= this.AffectedFromGeometry(args.Removed);

                // An empty array, unlike null, passes no modified elements to the manipulation
                // mesh updates.
                this.UpdateGeometryData(affected, new BaseGeometry[0]);
            }

            // The property editor is rebuilt for every reason, including active-geometry changes.
            this.UpdatePropertyEditor();
        }

        /// <summary>
        /// Combines the primitive kinds of the old and the new active geometry, since both need
        /// re-colouring.
        /// </summary>
        private void SelectionModel_ActiveChanged(object sender, ActiveGeometryChangedEventArgs args)
        {
            AffectedGeometryType affected = AffectedGeometryType.None;
            if (args.OldValue is Vertex || args.NewValue is Vertex)
                affected |= AffectedGeometryType.Points;
            if (args.OldValue is Edge || args.NewValue is Edge)
                affected |= AffectedGeometryType.Lines;
            if (args.OldValue is Face || args.OldValue is Volume || args.NewValue is Face || args.NewValue is Volume)
                affected |= AffectedGeometryType.Points;

            // Uses the same empty array as the selection handler.
            this.UpdateGeometryData(affected, new BaseGeometry[0]);
        }

        /// <summary>
        /// Command which updates the property editor
        /// </summary>
        private void UpdatePropertyEditor()
        {
            // Rebuilds from scratch in a fixed order: vertices, edges, faces, volumes. Each
            // non-empty group makes itself the selected group, so the last one added stays
            // selected unless the combined group below replaces it.
            ParentVM.PropertyEditorVM.ClearItems();
            this.AddVerticiesToPropertyEditor();
            this.AddEdgesToPropertyEditor();
            this.AddFacesToPropertyEditor();
            this.AddVolumesToPropertyEditor();

            // With two or more type groups, a combined group holding every item is added at index
            // 0 and selected. For example, 2 vertices and 1 face give a group titled with 3.
            if (ParentVM.PropertyEditorVM.Items.Count > 1)
            {
                // Any earlier combined group is removed so that at most one exists before its
                // items are gathered.
                var ins_param_group = ParentVM.PropertyEditorVM.Items.FirstOrDefault(x => x.Key == "differentgroup");
                if (ins_param_group != null) ParentVM.PropertyEditorVM.Items.Remove(ins_param_group);

                // Flattens all items of all groups; this runs before the combined group is
                // inserted, so its own items are not counted.
                var items = ParentVM.PropertyEditorVM.Items.SelectMany(x => x.Items);
                // The count fills the localized title, and the key differentgroup identifies the
                // group for the removal above.
                PropertyItemsGroup differentGroup = new PropertyItemsGroup(string.Format(Lang.CM_PROP_DIFFERENT_TITLE, items.Count()), "differentgroup", items);
                differentGroup.PropertyItemsFactory = PropertyItemsFactory;
                ParentVM.PropertyEditorVM.InsertItem(0, differentGroup);
                ParentVM.PropertyEditorVM.SelectedGroup = differentGroup;
            }
        }

        /// <summary>
        /// Adds the verticies of the current selection to the property editor
        /// </summary>
        private void AddVerticiesToPropertyEditor()
        {
            // Materialized so that Count and the projection below read the same selection.
            var selectedVerticies = SelectionModel
                .SelectedGeometry
                .Where(x => x is Vertex)
                .Select(x => x as Vertex).ToList();
            if (selectedVerticies.Count > 0)
            {
                // The header names one vertex or gives the count for several.
                string headerTitle = "";

                if (selectedVerticies.Count == 1)
                {
                    headerTitle = "Vertex";
                }
                else if (selectedVerticies.Count > 1)
                {
                    headerTitle = "Verticies (" + selectedVerticies.Count().ToString() + ")";
                }

                // Each vertex becomes a type descriptor; the group key is vertexgroup.
                PropertyItemsGroup item = new PropertyItemsGroup(headerTitle, "vertexgroup", selectedVerticies.Select(x => PropertyVMFromVertex(x)));
                item.PropertyItemsFactory = PropertyItemsFactory;
                ParentVM.PropertyEditorVM.AddItem(item);
                ParentVM.PropertyEditorVM.SelectedGroup = item;
            }
        }
        /// <summary>
        /// Wraps a VertexPropertyVM, which receives the undo manager, together with the vertex's
        /// exchange and the editor, so property edits can be undone.
        /// </summary>
        private object PropertyVMFromVertex(Vertex vertex)
        {
            return new BaseGeometryTypeDescriptor(new VertexPropertyVM(vertex, ParentVM.UndoManager, ParentVM), vertex, vertex.ModelGeometry.Model.Exchange, ParentVM.PropertyEditorVM);
        }

        /// <summary>
        /// Adds the edges of the current selection to the property editor
        /// </summary>
        private void AddEdgesToPropertyEditor()
        {
            // Selected edges, materialized.
            var selectedEdges = SelectionModel
                .SelectedGeometry
                .Where(x => x is Edge)
                .Select(x => x as Edge).ToList();
            if (selectedEdges.Count > 0)
            {
                string headerTitle = "";

                if (selectedEdges.Count == 1)
                {
                    headerTitle = "Edge";
                }
                else if (selectedEdges.Count > 1)
                {
                    headerTitle = "Edges (" + selectedEdges.Count().ToString() + ")";
                }

                // Each edge becomes a descriptor under the key edgegroup.
                PropertyItemsGroup item = new PropertyItemsGroup(headerTitle, "edgegroup", selectedEdges.Select(x => PropertyVMFromEdge(x)));
                ParentVM.PropertyEditorVM.AddItem(item);
                ParentVM.PropertyEditorVM.SelectedGroup = item;
            }
        }
        /// <summary>
        /// Same wrapping as for vertices, using an EdgePropertyVM.
        /// </summary>
        private object PropertyVMFromEdge(Edge edge)
        {
            return new BaseGeometryTypeDescriptor(new EdgePropertyVM(edge, ParentVM.UndoManager, ParentVM), edge, edge.ModelGeometry.Model.Exchange, ParentVM.PropertyEditorVM);
        }

        /// <summary>
        /// Adds the faces of the current selection to the property editor
        /// </summary>
        private void AddFacesToPropertyEditor()
        {
            // Selected faces, materialized.
            var selectedFaces = SelectionModel
                .SelectedGeometry
                .Where(x => x is Face)
                .Select(x => x as Face).ToList();
            if (selectedFaces.Count > 0)
            {
                string headerTitle = "";

                if (selectedFaces.Count == 1)
                {
                    // Face headers use localized strings; the multiple form receives the count.
                    headerTitle = Lang.GEO_PROPGROUP_FACE;
                }
                else if (selectedFaces.Count > 1)
                {
                    headerTitle = string.Format(Lang.GEO_PROPGROUP_FACE_MULTIPLE, selectedFaces.Count);
                }

                // Each face becomes a descriptor under the key facegroup.
                PropertyItemsGroup item = new PropertyItemsGroup(headerTitle, "facegroup", selectedFaces.Select(x => PropertyVMFromFace(x)));
                item.PropertyItemsFactory = PropertyItemsFactory;
                ParentVM.PropertyEditorVM.AddItem(item);
                ParentVM.PropertyEditorVM.SelectedGroup = item;
            }
        }
        /// <summary>
        /// Same wrapping, using a FacePropertyVM.
        /// </summary>
        private object PropertyVMFromFace(Face face)
        {
            return new BaseGeometryTypeDescriptor(new FacePropertyVM(face, ParentVM.UndoManager, ParentVM), face, face.ModelGeometry.Model.Exchange, ParentVM.PropertyEditorVM);
        }

        /// <summary>
        /// Adds the volumes of the current selection to the property editor
        /// </summary>
        private void AddVolumesToPropertyEditor()
        {
            // Selected volumes, materialized.
            var selectedVolumes = SelectionModel
                .SelectedGeometry
                .Where(x => x is Volume)
                .Select(x => x as Volume).ToList();
            if (selectedVolumes.Count > 0)
            {
                string headerTitle = "";

                if (selectedVolumes.Count == 1)
                {
                    headerTitle = "Volume";
                }
                else if (selectedVolumes.Count > 1)
                {
                    headerTitle = "Volumes (" + selectedVolumes.Count().ToString() + ")";
                }

                // Each volume becomes a descriptor under the key volumegroup.
                PropertyItemsGroup item = new PropertyItemsGroup(headerTitle, "volumegroup", selectedVolumes.Select(x => PropertyVMFromVolume(x)));
                item.PropertyItemsFactory = PropertyItemsFactory;
                ParentVM.PropertyEditorVM.AddItem(item);
                ParentVM.PropertyEditorVM.SelectedGroup = item;
            }
        }
        /// <summary>
        /// Same wrapping, using a VolumePropertyVM.
        /// </summary>
        private object PropertyVMFromVolume(Volume volume)
        {
            return new BaseGeometryTypeDescriptor(new VolumePropertyVM(volume, ParentVM.UndoManager, ParentVM), volume, volume.ModelGeometry.Model.Exchange, ParentVM.PropertyEditorVM);
        }
        #endregion



        #region Geometry Model events
        /// <summary>
        /// Handles additions and removals on the models collection.
        /// </summary>
        private void Models_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (GeometryModel newGeometryModel in e.NewItems)
                    {
                        // A new model is handled as a replacement of nothing, then its Replaced
                        // event is watched.
                        this.ReplaceGeometryModel(newGeometryModel, null, newGeometryModel.Geometry);
                        newGeometryModel.Replaced += this.GeometryModel_Replaced;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (GeometryModel oldGeometryModel in e.OldItems)
                    {
                        // A removed model is handled as a replacement by nothing, which drops its
                        // render and offset models.
                        this.ReplaceGeometryModel(oldGeometryModel, oldGeometryModel.Geometry, null);
                        oldGeometryModel.Replaced -= this.GeometryModel_Replaced;
                    }
                    break;
                default:
                    // Replace, Move and Reset are rejected by throwing.
                    throw new NotSupportedException("Operation not supported");
            }
        }

        /// <summary>
        /// Forwards the old and new geometry data of a model whose data object was swapped.
        /// </summary>
        private void GeometryModel_Replaced(object sender, GeometryModelReplacedEventArgs e)
        {
            this.ReplaceGeometryModel(sender as GeometryModel, e.OldGeometry, e.NewGeometry);
        }

        /// <summary>
        /// Moves event subscriptions, offset meshes and render models from the old data to the new.
        /// Either argument may be null.
        /// </summary>
        private void ReplaceGeometryModel(GeometryModel model, GeometryModelData oldGeometry, GeometryModelData newGeometry)
        {
            if (oldGeometry != null)
            {
                oldGeometry.TopologyChanged -= Model_TopologyChanged;
                oldGeometry.BatchOperationFinished -= this.Model_BatchOperationFinished;
                oldGeometry.GeometryChanged -= Model_GeometryChanged;
                // Offset surface events are unsubscribed together with the model events.
                oldGeometry.OffsetModel.OffsetSurfaceChanged -= Model_OffsetSurfaceChanged;

                // Offset meshes are keyed by data object, so the old data's meshes are removed
                // from both collections.
                if (this.OffsetSurfaceLookup.TryGetValue(oldGeometry, out var entry))
                {
                    this.OffsetSurfaceLookup.Remove(oldGeometry);
                    this.OffsetGeometries.Remove(entry.Item1);
                    this.OffsetLineGeometries.Remove(entry.Item2);
                }
            }
            if (newGeometry != null)
            {
                newGeometry.TopologyChanged += Model_TopologyChanged;
                newGeometry.BatchOperationFinished += Model_BatchOperationFinished;
                newGeometry.GeometryChanged += Model_GeometryChanged;
                newGeometry.OffsetModel.OffsetSurfaceChanged += Model_OffsetSurfaceChanged;
                // A null face list makes UpdateOffsetGeometry build or rebuild all offset geometry
                // for the new data.
                Model_OffsetSurfaceChanged(newGeometry.OffsetModel, null);
            }

            // When both lists name the same model, UpdateGeometryStructure keeps and reuses its
            // render models.
            var added = newGeometry != null ? new List<(GeometryModel, GeometryModelData)>() { (model, newGeometry) } : null;
            var rem = oldGeometry != null ? new List<(GeometryModel, GeometryModelData)>() { (model, oldGeometry) } : null;
            // All three primitive kinds are rebuilt, because the whole data set changed.
            this.UpdateGeometryStructure(added, rem, AffectedGeometryType.All);
            // Runs a second full data pass after the structure update.
            this.UpdateGeometryData(AffectedGeometryType.All);
        }

        /// <summary>
        /// Rebuilds only the primitive kinds named in the changed geometry, for the model owning
        /// the sender.
        /// </summary>
        private void Model_TopologyChanged(object sender, IEnumerable<BaseGeometry> geometry)
        {
            // The model is found by reference to its current data; events from data no longer in
            // use are ignored.
            var model = this.models.FirstOrDefault(x => x.Geometry == sender);
            if (model != null)
            {
                this.UpdateGeometryStructure(new[] { (model, model.Geometry) }, null, AffectedFromGeometry(geometry));
            }
        }

        /// <summary>
        /// Applies colour or visibility changes that were deferred during a batch.
        /// </summary>
        private void Model_BatchOperationFinished(object sender, EventArgs e)
        {
            if (this.updateColorsAfterBatch)
            {
                var model = sender as GeometryModelData;
                // The flag is cleared before updating, so a change raised during the update sets
                // it again rather than being lost.
                this.updateColorsAfterBatch = false;

                this.UpdateGeometryData(AffectedGeometryType.All, new BaseGeometry[0]);
                // The sender is the data that finished its batch; null faces rebuild all of its
                // offset geometry.
                this.UpdateOffsetGeometry(model, null);
            }
        }

        /// <summary>
        /// The sender is the offset model; a null face list rebuilds everything.
        /// </summary>
        private void Model_OffsetSurfaceChanged(object sender, IEnumerable<Face> modifiedFaces)
        {
            // The cast throws if the sender is not an OffsetModel.
            var model = (OffsetModel)sender;
            this.UpdateOffsetGeometry(model.Model, modifiedFaces);
        }

        /// <summary>
        /// Handles geometry moves and shape changes.
        /// </summary>
        private void Model_GeometryChanged(object sender, IEnumerable<BaseGeometry> geometries)
        {
            // Nothing changed, so nothing is updated.
            if (geometries.Count() == 0) return;

            //If there is one geometry which is not manipulated, update the model. 
            //If all gemetry is a manipulated gemetry, there is no need to run this update.
            if (geometries.Any(x => !this.HasHint(x, RenderHints.Manipulating)))
                this.UpdateGeometryData(AffectedGeometryType.All, geometries);

            // The manipulation meshes are rebuilt on every change, limited to the changed
            // elements. During a move, where every moved element is hinted, only these meshes
            // change.
            this.UpdateManipulationGeometryData(geometries);
        }

        /// <summary>
        /// Reacts to visibility and colour changes of single elements.
        /// </summary>
        private void BaseGeometry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var geo = (BaseGeometry)sender;

            // Other property changes are ignored.
            if (e.PropertyName == nameof(BaseGeometry.IsActuallyVisible) || e.PropertyName == nameof(BaseGeometry.Color))
            {
                // With consistency handling on, the owning model is updated at once; otherwise the
                // update waits for the batch to end.
                if (geo.ModelGeometry.HandleConsistency)
                {
                    var model = this.models.FirstOrDefault(x => x.Geometry == geo.ModelGeometry);
                    if (model != null)
                    {
                        this.UpdateGeometryData(AffectedGeometryType.All, model);
                        this.UpdateProxyGeometryData(model);

                        // A face also refreshes its own offset geometry.
                        if (geo is Face face) this.UpdateOffsetGeometry(geo.ModelGeometry, new[] { face });
                    }
                }
                else
                {
                    // Picked up by Model_BatchOperationFinished.
                    this.updateColorsAfterBatch = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Applies changed user settings to the render state.
        /// </summary>
        private void UserSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(UserSettings.Instance.ShowOffsetSurfaces))
            {
                // When offset display is off, UpdateOffsetGeometry does nothing, so existing
                // offset meshes stay in their collections and ShowOffsetSurfaces controls their
                // visibility.
                foreach (var model in this.models) this.UpdateOffsetGeometry(model.Geometry, null);
                this.NotifyPropertyChanged(nameof(this.ShowOffsetSurfaces));
            }
            else if (e.PropertyName == nameof(UserSettings.Instance.PointSize))
            {
                // The point size is bound through PointSize, so only the notification is needed.
                this.NotifyPropertyChanged(nameof(this.PointSize));
            }
            else if (e.PropertyName == nameof(UserSettings.Instance.GeometryTransparency))
            {
                // Faces are re-converted so that their colours reflect the new transparency.
                this.UpdateGeometryData(AffectedGeometryType.Faces);

                foreach (var geo in this.MeshGeometryModels)
                {
                    // Includes the manipulation mesh at index 0.
                    geo.IsTransparent = this.IsMeshGeomteryTransparent;
                }
            }
            else if (e.PropertyName == nameof(UserSettings.Instance.IsInfiniteZoomEnabled))
            {
                // InfiniteZoomEnabled reads the setting directly, so only the notification is
                // needed.
                this.NotifyPropertyChanged(nameof(InfiniteZoomEnabled));
            }
        }
        #endregion

        #region Do Geometry Operations

        /// <summary>
        /// Hides the affected geometry from its model meshes and shows it in the manipulation
        /// meshes.
        /// </summary>
        private void TransformOperation_Started(object sender, GeometryTransformStartedEventArgs args)
        {
            this.StartUpdateGeometry(args.AffectedGeometry);
        }

        /// <summary>
        /// Returns the affected geometry to its model meshes.
        /// </summary>
        private void TransformOperation_Finished(object sender, GeometryTransformFinishedEventArgs args)
        {
            this.StopUpdateGeometry(args.AffectedGeometry);
        }

        /// <summary>
        /// Starts modifying the geometry (mesh) of an already existing geometry (geometry stays untouched, but model needs to be updated)
        /// </summary>
        /// <param name="affectedGeometry">The geometry that will be modified</param>
        private void StartUpdateGeometry(IEnumerable<BaseGeometry> affectedGeometry)
        {
            //Register the mesh objects for the geometry that is changed
            foreach (var geo in affectedGeometry) this.AddHint(geo, RenderHints.Manipulating);
            // Hints are set before the update, so the per-model conversion already leaves these
            // elements out and the manipulation meshes include them.
            this.UpdateGeometryData(this.AffectedFromGeometry(affectedGeometry), affectedGeometry);
        }

        /// <summary>
        /// Applies all changes done on the meshes and reapplies them to the geometry
        /// </summary>
        private void StopUpdateGeometry(IEnumerable<BaseGeometry> affectedGeometry)
        {
            // Hints are cleared first, so the following update draws the elements in their model
            // meshes again.
            foreach (var geo in affectedGeometry) this.RemoveHint(geo, RenderHints.Manipulating);
            // No element list is passed, so the manipulation meshes are rebuilt in full; now that
            // their hints are gone, these elements drop out of them.
            this.UpdateGeometryData(this.AffectedFromGeometry(affectedGeometry));
        }
        #endregion

        #region Update Geometry

        /// <summary>
        /// Recalculate all geometry
        /// </summary>
        /// <param name="addedModels">Models that were added</param>
        /// <param name="removedModels">Models that were removed</param>
        /// <param name="affectedGeometryTypes">the affected geometry types</param>
        private void UpdateGeometryStructure(IEnumerable<(GeometryModel, GeometryModelData)> addedModels, IEnumerable<(GeometryModel, GeometryModelData)> removedModels, AffectedGeometryType affectedGeometryTypes)
        {
            // A full structure pass replaces any pending deferred colour update.
            this.updateColorsAfterBatch = false;
            // Brings the selection in line with the current geometry before rendering reads it.
            this.SelectionModel.MakeConsistent();

            if (addedModels != null)
            {
                foreach (var model in addedModels)
                {
                    // Render models are created once for each model; later passes for the same
                    // model reuse them.
                    if (!this.ModelGeometries.ContainsKey(model.Item1))
                    {
                        var geo = GeometryToMeshConverter.ConvertEmpty(model.Item1);
                        this.ModelGeometries.Add(model.Item1, geo);
                        this.PointGeometryModels.Add(geo.PointGeometry);
                        this.LineGeometryModels.Add(geo.LineGeometry);
                        geo.MeshGeometry.IsTransparent = this.IsMeshGeomteryTransparent;
                        this.MeshGeometryModels.Add(geo.MeshGeometry);
                        this.ProxyGeometryModels.Add(geo.ProxyGeometry);
                    }

                    // Every element of the data gets exactly one PropertyChanged handler from this
                    // view-model.
                    foreach (var geo in model.Item2.Geometries)
                    {
                        //This might lead to possible leaks, but there is no other method to reliably remove/add this event
                        geo.PropertyChanged -= this.BaseGeometry_PropertyChanged;
                        // Removing first means repeated passes over the same data do not stack
                        // handlers, because removing a handler that is absent does nothing.
                        geo.PropertyChanged += this.BaseGeometry_PropertyChanged;
                    }
                }
            }
            if (removedModels != null)
            {
                foreach (var rem in removedModels)
                {
                    // A model that appears in both lists is being re-pointed to new data, so its
                    // render models are kept.
                    if (addedModels == null ||
                        !addedModels.Any(x => x.Item1 == rem.Item1))
                    {
                        if (this.ModelGeometries.TryGetValue(rem.Item1, out var geo))
                        {
                            this.PointGeometryModels.Remove(geo.PointGeometry);
                            this.LineGeometryModels.Remove(geo.LineGeometry);
                            this.MeshGeometryModels.Remove(geo.MeshGeometry);
                            this.ProxyGeometryModels.Remove(geo.ProxyGeometry);
                            // The dictionary key is dropped last, after the four render models
                            // have left their collections.
                            this.ModelGeometries.Remove(rem.Item1);
                        }
                    }

                    // The old data's elements stop reporting to this view-model in every case,
                    // including replacement.
                    foreach (var geo in rem.Item2.Geometries)
                    {
                        geo.PropertyChanged -= this.BaseGeometry_PropertyChanged;
                    }
                }
            }

            // Refreshes the render data once the structure is settled.
            this.UpdateGeometryData(affectedGeometryTypes);
        }

        /// <summary>
        /// Updates the models of the geometry (V/F/E/...) in the viewport
        /// Can optionally be specified if only some models should be updated
        /// </summary>
        /// <param name="requestedUpdates">the geometry type to update</param>
        /// <param name="modifiedGeometry">
        ///     If not <c>null</c>, only the specified geometries are updated in their respective geometry models.
        ///     Otherwise, all geometry is updated.
        /// </param>
        private void UpdateGeometryData(AffectedGeometryType requestedUpdates, IEnumerable<BaseGeometry> modifiedGeometry = null)
        {
            // Rebuilds every model's primitives and proxies, then the manipulation meshes, and
            // finally requests a redraw.
            foreach (var model in ModelGeometries.Keys)
            {
                this.UpdateGeometryData(requestedUpdates, model);
                this.UpdateProxyGeometryData(model);
            }
            // Null (the default) rebuilds the manipulation meshes in full; a list limits the face
            // conversion to those elements.
            this.UpdateManipulationGeometryData(modifiedGeometry);

            // Before the view attaches its control, for example during construction, no redraw is
            // requested.
            if (this.ViewportControl != null) this.ViewportControl.InvalidateRender();
        }

        /// <summary>
        /// Updates a specific model of the geometry (V/F/E/...) in the viewport
        /// </summary>
        /// <param name="requestedUpdates">the geometry type to update</param>
        /// <param name="model">The geometry model to update</param>
        private void UpdateGeometryData(AffectedGeometryType requestedUpdates, GeometryModel model)
        {
            // Throws KeyNotFoundException for a model without render models. Each requested flag
            // re-converts one primitive kind, leaving out manipulated elements, which the shared
            // manipulation meshes show instead.
            var modelGeo = this.ModelGeometries[model];

            //Only show vertices with no render hints
            if (requestedUpdates.HasFlag(AffectedGeometryType.Points))
                GeometryToMeshConverter.UpdateModel(
                    modelGeo.PointGeometry,
                    model.Geometry.Vertices.Where(x => !this.HasHint(x, RenderHints.Manipulating)),
                    this.SelectionModel, this.ColorEffects);
            // Edges follow the same filtering as vertices.
            if (requestedUpdates.HasFlag(AffectedGeometryType.Lines))
                GeometryToMeshConverter.UpdateModel(
                    modelGeo.LineGeometry,
                    model.Geometry.Edges.Where(x => !this.HasHint(x, RenderHints.Manipulating)),
                    this.SelectionModel, this.ColorEffects);
            // Faces also pass through GeometryCache, which is shared with the manipulation meshes.
            if (requestedUpdates.HasFlag(AffectedGeometryType.Faces))
                GeometryToMeshConverter.UpdateModel(
                    modelGeo.MeshGeometry,
                    model.Geometry.Faces.Where(x => !this.HasHint(x, RenderHints.Manipulating)),
                    this.SelectionModel, this.GeometryCache, this.ColorEffects);
        }

        /// <summary>
        /// Updates the model of the geoemtry proxy geometry in the viewport
        /// </summary>
        /// <param name="model">the geometry model to update</param>
        private void UpdateProxyGeometryData(GeometryModel model)
        {
            // Every proxy of the model is converted; proxies ignore render hints.
            GeometryToMeshConverter.UpdateModel(this.ModelGeometries[model].ProxyGeometry, model.Geometry.ProxyGeometries, this.SelectionModel, this.ColorEffects);
        }

        /// <summary>
        /// Updates the offset geometry
        /// </summary>
        /// <param name="model">The model with which to update the geometry</param>
        /// <param name="modifiedFaces">
        /// The faces that were modified.
        /// If specified, only offset geomety related to the specified face is updated.
        /// Otherwise, all offset geomtery is updated.
        /// </param>
        private void UpdateOffsetGeometry(GeometryModelData model, IEnumerable<Face> modifiedFaces)
        {
            // Invoke blocks until the work runs on the captured dispatcher thread.
            this.dispatcher.Invoke(() =>
            {
                // Nothing is built or updated while offset display is off; switching it on
                // triggers a full update for each model.
                if (UserSettings.Instance.ShowOffsetSurfaces)
                {
                    // An existing entry is updated in place, the mesh only for the given faces and
                    // the lines in full.
                    if (this.OffsetSurfaceLookup.ContainsKey(model))
                    {
                        OffsetModelToMeshConverter.UpdateGeometry(
                            model.OffsetModel,
                            this.OffsetSurfaceLookup[model].Item1,
                            this.OffsetGeometryCache,
                            modifiedFaces);

                        OffsetModelToMeshConverter.UpdateGeometry(
                            model.OffsetModel,
                            this.OffsetSurfaceLookup[model].Item2);
                    }
                    else
                    {
                        // On first sight of the data, a mesh and a line model are created, added
                        // and recorded, so later calls take the update path.
                        var mesh = OffsetModelToMeshConverter.ModelToMesh(model.OffsetModel, this.OffsetGeometryCache);
                        this.OffsetGeometries.Add(mesh);
                        var line = OffsetModelToMeshConverter.ModelToLineMesh(model.OffsetModel);
                        this.OffsetLineGeometries.Add(line);
                        this.OffsetSurfaceLookup.Add(model, (mesh, line));
                    }
                }
            });
        }

        /// <summary>
        /// Updates the model of the type used for manipulation of geometry
        /// </summary>
        /// <param name="modifiedGeometry">
        /// The geometry that was modified.
        /// If specified, only the geometry of the specified elements is updated.
        /// Otherwise, all types used for modification are updated.
        /// </param>
        private void UpdateManipulationGeometryData(IEnumerable<BaseGeometry> modifiedGeometry = null)
        {
            // Each manipulation mesh shows only hinted elements of its kind.
            GeometryToMeshConverter.UpdateModel(
                this.manipulationGeometries.PointGeometry,
                this.geometryHints.Where(x => x.Key is Vertex && this.HasHint(x.Value, RenderHints.Manipulating)).Select(x => x.Key as Vertex),
                this.SelectionModel, this.ColorEffects);
            GeometryToMeshConverter.UpdateModel(
                this.manipulationGeometries.LineGeometry,
                this.geometryHints.Where(x => x.Key is Edge && this.HasHint(x.Value, RenderHints.Manipulating)).Select(x => x.Key as Edge),
                this.SelectionModel, this.ColorEffects);
            // Hinted faces feed both the face mesh and the proxy mesh, and only these two calls
            // receive the modified elements.
            GeometryToMeshConverter.UpdateModel(
                this.manipulationGeometries.MeshGeometry,
                this.geometryHints.Where(x => x.Key is Face && this.HasHint(x.Value, RenderHints.Manipulating)).Select(x => x.Key as Face),
                this.SelectionModel, this.GeometryCache, this.ColorEffects, modifiedGeometry);
            GeometryToMeshConverter.UpdateModel(
                this.manipulationGeometries.ProxyGeometry,
                this.geometryHints.Where(x => x.Key is Face && this.HasHint(x.Value, RenderHints.Manipulating)).Select(x => x.Key as Face),
                this.SelectionModel, this.GeometryCache, this.ColorEffects, modifiedGeometry);
        }
        #endregion

        #region Selection
        /// <summary>
        /// Commands that selects all geometry
        /// </summary>
        private void OnSelectAll()
        {
            // Collects the visible geometry of every model, filtered by the current selection
            // mode.
            var selectableGeometry = new List<BaseGeometry>();
            foreach (var model in this.models)
                selectableGeometry.AddRange(model.Geometry.GetAllVisibleGeometries());
            var filtered_selectable_geometry = GeometrySelectionModeMethods.FilterElementsBySelectionMode(UserSettings.Instance.SelectionMode, selectableGeometry);

            //Check if all elements were already selected. if yes, deselect.
            if (filtered_selectable_geometry.All(x => SelectionModel.IsSelected(x)))
            {
                SelectionModel.Clear();
            }
            else
            {
                // Selects the filtered set; the false argument is passed through unchanged.
                SelectionModel.Select(filtered_selectable_geometry, false);
            }
        }

        /// <summary>
        /// Select all geometry without considering the filters
        /// </summary>
        private void OnSelectAllNoFilter()
        {
            // Same toggle as OnSelectAll, but over all visible geometry without the mode filter.
            var selectableGeometry = new List<BaseGeometry>();
            foreach (var model in this.models)
                selectableGeometry.AddRange(model.Geometry.GetAllVisibleGeometries());

            //Check if all elements were already selected. if yes, deselect.
            if (selectableGeometry.All(x => SelectionModel.IsSelected(x)))
            {
                SelectionModel.Clear();
            }
            else
            {
                SelectionModel.Select(selectableGeometry, false);
            }
        }
        #endregion

        /// <summary>
        /// Maps elements to the primitive kinds to rebuild. For example, [Vertex, EdgeLoop] gives
        /// Points | Lines = 3. Other types add nothing.
        /// </summary>
        private AffectedGeometryType AffectedFromGeometry(IEnumerable<BaseGeometry> geometry)
        {
            var res = AffectedGeometryType.None;

            foreach (var geo in geometry)
            {
                if (geo is Vertex)
                {
                    res |= AffectedGeometryType.Points;
                }
                else if (geo is Edge || geo is EdgeLoop)
                {
                    res |= AffectedGeometryType.Lines;
                }
                else if (geo is Face || geo is Volume)
                {
                    res |= AffectedGeometryType.Faces;
                }

                // Once every kind is present, further elements cannot change the result.
                if (res == AffectedGeometryType.All) break;
            }

            return res;
        }

        /// <summary>
        /// Adds a flag to any flags already present.
        /// </summary>
        private void AddHint(BaseGeometry geometry, RenderHints hint)
        {
            if (this.geometryHints.ContainsKey(geometry))
                this.geometryHints[geometry] |= hint;
            else this.geometryHints.Add(geometry, hint);
        }
        /// <summary>
        /// Clears the flag. For example, Manipulating &amp; ~Manipulating = None, so the entry is
        /// removed and the element counts as unhinted again.
        /// </summary>
        private void RemoveHint(BaseGeometry geometry, RenderHints hint)
        {
            if (this.geometryHints.ContainsKey(geometry))
            {
                RenderHints res = this.geometryHints[geometry] & ~hint;
                if (res != RenderHints.None) this.geometryHints[geometry] = res;
                else this.geometryHints.Remove(geometry);
            }
        }
        /// <summary>
        /// Geometry without an entry has no hints, so only a test for None succeeds. For geometry
        /// with an entry, a test for None always fails, because any value AND None is zero.
        /// </summary>
        private bool HasHint(BaseGeometry geometry, RenderHints hint)
        {
            if (this.geometryHints.ContainsKey(geometry)) return this.HasHint(this.geometryHints[geometry], hint);
            else return hint == RenderHints.None;
        }
        /// <summary>
        /// True when the two masks share at least one bit.
        /// </summary>
        private bool HasHint(RenderHints geometryHint, RenderHints testHint)
        {
            return (geometryHint & testHint) != RenderHints.None;
        }

        /// <summary>
        /// Only the first call unsubscribes from settings and disposes the overlay and the select
        /// operation; the base class is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                UserSettings.Instance.PropertyChanged -= UserSettings_PropertyChanged;
                this.OverlayVM.Dispose();
                this.SelectOperation.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
