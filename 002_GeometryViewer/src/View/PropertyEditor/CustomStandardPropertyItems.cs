/*
 * Property-editor view models for single vertices and volumes, plus a converter that merges the
 * commands of several edited objects into one. VertexPropertyVM shows the vertex position and its
 * proxy geometries. Position edits go to the undo manager instead of being written directly. Two
 * commands add proxy geometry inside a batch operation on the model geometry. VolumePropertyVM
 * exposes measures that VolumeAlgorithms recomputes on every read, and it raises change
 * notifications for all of them when the volume geometry or the offset surfaces change. Event
 * subscriptions made in the constructors are removed again in Dispose.
 */
using GeometryViewer.View.PropertyEditor.PropertyVM;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.UndoRedo;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Media3D;
namespace GeometryViewer.View.PropertyEditor
{
    /// <summary>
    /// Used through the CommandConverter attribute on the command properties below; it decides
    /// which command the editor shows when it has collected commands from its items.
    /// </summary>
    public class SingleCommandConverter : ICommandConverter
    {
        public ICommand Convert(PropertyItemsGroup group, IEnumerable<ICommand> commands, IServicesProvider servicesProvider)
        {
            // With exactly one collected command that command is returned unchanged; zero or
            // several commands fall through to the disabled command below.
            if (commands.Count() == 1)
            {
                return commands.First();
            }
            else
            {
                // A command that does nothing and whose CanExecute always returns false, so the
                // button stays disabled unless exactly one command was collected.
                return new LCommand((x) => { return; }, (x) => { return false; });
            }
        }
    }
    public class VertexPropertyVM : BaseGeometryPropertyVM<Vertex>
    {
        public VertexPropertyVM(Vertex vertex, UndoRedoManager undoManager, MainWindowVM parentVM) : base(vertex, undoManager, parentVM)
        {
            // The proxy list view model is built once here and returned unchanged by
            // ProxyGeometryList for the lifetime of this object.
            this.proxyGeometryList = new ProxyGeometryListVM(vertex, undoManager);
            vertex.GeometryChanged += Vertex_GeometryChanged;
            // Both CanExecute checks read the model's current GeometryPermissions each time they
            // are queried, so the commands are enabled only while the Modify flag is set.
            AddCubeCommand = new LCommand(x => OnAddCube(), x => vertex.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.Modify));
            AddProxyCommand = new LCommand(x => OnAddProxy(), x => vertex.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.Modify));
        }
        private void Vertex_GeometryChanged(object sender)
        {
            // Position has no backing field and is read from Data each time, so raising the
            // notification is enough for the editor to pick up the new coordinates.
            NotifyPropertyChanged("Position");
        }
        [DisplayName("GEO_PROP_POSITION")]
        [LogicalSortKey("A", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public Point3D Position
        {
            get { return Data.Position.ToPoint3D(); }
            set
            {
                // The setter does not assign Data.Position itself; it converts the value to the
                // library's point type and hands it to the undo manager as a PropertyUndoItem
                // targeting the Position property.
                UndoRedoManager.Register(new PropertyUndoItem(Data, "Position", value.ToSimPoint3D()));
            }
        }
        private ProxyGeometryListVM proxyGeometryList;
        [DisplayName("GEO_PROP_PROXYGEOMETRIES")]
        [EditorTemplate("EditorTemplate_ProxyGeometries", ResourcePath="pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        [LogicalSortKey("B", "A")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public ProxyGeometryListVM ProxyGeometryList
        {
            get
            {
                return proxyGeometryList;
            }
        }
        [Browsable(false)]
        [CommandConverter(typeof(SingleCommandConverter))]
        public ICommand AddCubeCommand { get; private set; }
        /// <summary>
        /// Creates the cube proxy through an undo item: Redo performs the addition and the item is
        /// then registered, all between StartBatchOperation and EndBatchOperation on the vertex's
        /// model geometry.
        /// </summary>
        private void OnAddCube()
        {
            Data.ModelGeometry.StartBatchOperation();
            var undoItem = new AddCubeProxyUndoItem(ParentVM.ProjectData, Data);
            undoItem.Redo();
            UndoRedoManager.Register(undoItem);
            Data.ModelGeometry.EndBatchOperation();
        }
        [Browsable(false)]
        [CommandConverter(typeof(SingleCommandConverter))]
        public ICommand AddProxyCommand { get; private set; }
        private void OnAddProxy()
        {
            // Asks the open-file service for an object file using the localized header and filter;
            // a null result skips everything below, so no batch is started and no undo item is
            // registered.
            var geoFile = ParentVM.ServiceProvider.GetService<SIMULTAN.UI.Services.IOpenFileService>().OpenFile(Lang.GEO_IMPORT_OBJECT_FILES_HEADER, Lang.GEO_IMPORT_OBJECT_FILE_FILTER);
            if (geoFile != null)
            {
                this.Data.ModelGeometry.StartBatchOperation();
                // The undo item receives the project data, the vertex and the chosen file; it is
                // registered with the parent's undo manager before Redo carries out the import
                // inside the batch.
                var undoItem = new AddProxyGeometryUndoItem(this.ParentVM.ProjectData, this.Data, geoFile);
                this.ParentVM.UndoManager.Register(undoItem);
                undoItem.Redo();
                this.Data.ModelGeometry.EndBatchOperation();
            }
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Geometry.GeometryChanged -= Vertex_GeometryChanged;
        }
    }
    public class VolumePropertyVM : BaseGeometryPropertyVM<Volume>
    {
        public VolumePropertyVM(Volume volume, UndoRedoManager undoManager, MainWindowVM parentVM) : base(volume, undoManager, parentVM)
        {
            // Both subscriptions are removed in Dispose; the second one reaches through
            // ModelGeometry to its OffsetModel, so offset recalculations also refresh the
            // displayed values.
            Data.GeometryChanged += Volume_GeometryChanged;
            Data.ModelGeometry.OffsetModel.OffsetSurfaceChanged += OffsetModel_OffsetSurfaceChanged;
        }
        private void OffsetModel_OffsetSurfaceChanged(object sender, IEnumerable<Face> modifiedFaces)
        {
            NotifyPropertyUpdates();
        }
        /// <summary>
        /// Every measure below is computed on read with no cached value, so this list is the only
        /// thing that makes the editor refresh them; a newly added computed property must be named
        /// here to update after geometry changes.
        /// </summary>
        private void NotifyPropertyUpdates()
        {
            NotifyPropertyChanged("Volume");
            NotifyPropertyChanged("VolumeBrutto");
            NotifyPropertyChanged("VolumeNetto");
            NotifyPropertyChanged("ClearHeight");
            NotifyPropertyChanged("BruttoHeight");
            NotifyPropertyChanged("ReferenceHeight");
            NotifyPropertyChanged("IsConsistentOriented");
            NotifyPropertyChanged("FloorElevation");
            NotifyPropertyChanged("CeilingElevation");
            NotifyPropertyChanged("FloorElevationReference");
            NotifyPropertyChanged("CeilingElevationReference");
            NotifyPropertyChanged("NettoArea");
            NotifyPropertyChanged("BruttoArea");
            NotifyPropertyChanged("ReferenceArea");
            NotifyPropertyChanged("FloorPerimeter");
        }
        private void Volume_GeometryChanged(object sender)
        {
            NotifyPropertyUpdates();
        }
        [DisplayName("GEO_PROP_VOLUME")]
        [LogicalSortKey("GEO_PROP_VOLUME", "A")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        [LogicalSortKey("A", "B")]
        public double Volume
        {
            get { return VolumeAlgorithms.Volume(Data); }
        }
        [DisplayName("GEO_PROP_VOLUMENETTO")]
        [LogicalSortKey("B", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double VolumeNetto
        {
            // VolumeBruttoNetto returns a tuple in which Item2 is the gross and Item3 the net
            // volume, and each getter calls it separately, so one notification burst computes it
            // twice.
            get { return VolumeAlgorithms.VolumeBruttoNetto(Data).Item3; }
        }
        [DisplayName("GEO_PROP_VOLUMEBRUTTO")]
        [LogicalSortKey("C", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double VolumeBrutto
        {
            get { return VolumeAlgorithms.VolumeBruttoNetto(Data).Item2; }
        }
        [DisplayName("GEO_HEIGHT_CLEAR")]
        [LogicalSortKey("D", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double ClearHeight
        {
            // Height's tuple is Item1 reference, Item2 clear and Item3 gross height, matching
            // ReferenceHeight, ClearHeight and BruttoHeight.
            get { return VolumeAlgorithms.Height(Data).Item2; }
        }
        [DisplayName("GEO_HEIGHT_ROH")]
        [LogicalSortKey("E", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double BruttoHeight
        {
            get { return VolumeAlgorithms.Height(Data).Item3; }
        }
        [DisplayName("GEO_HEIGHT_REFERENCE")]
        [LogicalSortKey("F", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double ReferenceHeight
        {
            get { return VolumeAlgorithms.Height(Data).Item1; }
        }
        [DisplayName("GEO_PROP_CONSISTENT_ORIENTED")]
        [LogicalSortKey("G", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public bool IsConsistentOriented
        {
            get { return Data.IsConsistentOriented; }
        }
        [DisplayName("GEO_PROP_FLOOR_ELEVATION")]
        [LogicalSortKey("H", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double FloorElevation
        {
            // Elevation gives floor as Item1 and ceiling as Item2; ElevationReference below
            // follows the same order.
            get { return VolumeAlgorithms.Elevation(Data).Item1; }
        }
        [DisplayName("GEO_PROP_CEILING_ELEVATION")]
        [LogicalSortKey("I", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double CeilingElevation
        {
            get { return VolumeAlgorithms.Elevation(Data).Item2; }
        }
        [DisplayName("GEO_PROP_FLOOR_REFERENCE_ELEVATION")]
        [LogicalSortKey("J", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double FloorElevationReference
        {
            get { return VolumeAlgorithms.ElevationReference(Data).Item1; }
        }
        [DisplayName("GEO_PROP_CEILING_REFERENCE__ELEVATION")]
        [LogicalSortKey("K", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double CeilingElevationReference
        {
            get { return VolumeAlgorithms.ElevationReference(Data).Item2; }
        }
        [DisplayName("GEO_PROP_NETAREA")]
        [LogicalSortKey("L", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double NettoArea
        {
            // AreaBruttoNetto's tuple is Item1 reference, Item2 gross and Item3 net area, matching
            // ReferenceArea, BruttoArea and NettoArea.
            get { return VolumeAlgorithms.AreaBruttoNetto(Data).Item3; }
        }
        [DisplayName("GEO_PROP_GROSSAREA")]
        [LogicalSortKey("M", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double BruttoArea
        {
            get { return VolumeAlgorithms.AreaBruttoNetto(Data).Item2; }
        }
        [DisplayName("GEO_PROP_REFAREA")]
        [LogicalSortKey("N", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double ReferenceArea
        {
            get { return VolumeAlgorithms.AreaBruttoNetto(Data).Item1; }
        }
        [DisplayName("GEO_PROP_FLOOR_PERIMETER")]
        [LogicalSortKey("O", "B")]
        [Category("GEO_SPECIAL_CHARACTERISTICS")]
        public double FloorPerimeter
        {
            get { return VolumeAlgorithms.FloorPerimeter(Data); }
        }
        protected override void Dispose(bool disposing)
        {
            // The handlers are detached only while the object is not yet disposed, and this
            // happens before base.Dispose runs.
            if (!IsDisposed)
            {
                Data.GeometryChanged -= Volume_GeometryChanged;
                Data.ModelGeometry.OffsetModel.OffsetSurfaceChanged -= OffsetModel_OffsetSurfaceChanged;
            }
            base.Dispose(disposing);
        }
    }
}
