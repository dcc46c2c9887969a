/*
 * Presents one geometry object as a property-editor view model; the attributes on each property
 * set its label key, sort order, category, editor template and required permission. Name and Color
 * edits reach the geometry through undo items, while IsVisible is written straight to it. The
 * constructor subscribes to the geometry's PropertyChanged and relays Name, Color and IsVisible
 * changes as notifications for this view model's own properties, and Dispose removes that
 * subscription. Two commands remove every relation in which the geometry is the source or the
 * target, grouped into one undo step.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.UndoRedo;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace GeometryViewer.View.PropertyEditor
{
    public class BaseGeometryPropertyVM<T> : BaseGeometryPropertyVM 
            where T : BaseGeometry
    {
        private UndoRedoManager undoRedoManager;
        /// <summary>
        /// Maps a changed geometry property name to the names of this view model's properties that
        /// must raise change notifications. Each list holds one name, but Data_PropertyChanged
        /// loops over the whole list, so one geometry property can refresh several rows. Because
        /// the field is static in a generic class, one table exists per closed type T and is shared
        /// by all of that type's instances.
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(BaseGeometry.Name), new List<string>() { nameof(Name) } },
            { nameof(BaseGeometry.Color), new List<string>() { nameof(Color) } },
            { nameof(BaseGeometry.IsVisible), new List<string>() { nameof(IsVisible) } },
        };

        /// <summary>
        /// Both commands are created in the constructor and call OnClearAllRelationsCommand with
        /// opposite flags; Browsable(false) keeps them out of the generated property rows.
        /// </summary>
        [Browsable(false)]
        [CommandConverter(typeof(SingleCommandConverter))]
        public ICommand ClearAllSourceRelationsCommand { get; }
        [Browsable(false)]
        [CommandConverter(typeof(SingleCommandConverter))]
        public ICommand ClearAllTargetRelationsCommand { get; }


        #region PropertyEditor-Properties

        #region General

        [Browsable(false)]
        public T Data { get; }

        [Browsable(false)]
        public UndoRedoManager UndoRedoManager { get { return undoRedoManager; } }

        [Browsable(false)]
        public MainWindowVM ParentVM { get; }

        /// <summary>
        /// Geometry and Model expose the typed Data as its base type and its owning model, so
        /// base-class code can work without knowing T.
        /// </summary>
        public override BaseGeometry Geometry
        {
            get
            {
                return this.Data;
            }
        }

        public override GeometryModelData Model
        {
            get
            {
                return this.Data.ModelGeometry;
            }
        }

        #endregion

        #region Characteristics

        [DisplayName("GEO_PROP_NAME")]
        [LogicalSortKey("A", "A")]
        [Category("GEO_CHARACTERISTICS")]
        [RequiresGeometryPermission(GeometryOperationPermissions.RenameGeometry)]
        public string Name
        {
            get
            {
                return Data.Name;
            }
            // The setter never assigns Data.Name; the new value reaches the geometry only through
            // the PropertyUndoItem registered here, and the getter shows it once Data raises
            // PropertyChanged for Name.
            set
            {
                UndoRedoManager.Register(new PropertyUndoItem(Data, nameof(BaseGeometry.Name), value));
            }
        }

        [DisplayName("GEO_PROP_COLOR")]
        [LogicalSortKey("B", "A")]
        [EditorTemplate("ColorButtonTemplate", ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        [Category("GEO_CHARACTERISTICS")]
        [RequiresGeometryPermission(GeometryOperationPermissions.EditGeometry)]
        public DerivedColorPropertyVM Color
        {
            // A new wrapper is built on every read, so it always carries the geometry's current
            // color; the empty setter ignores assignments, and a color change is expressed as an
            // undo item from the wrapper's ChangeColor.
            get
            {
                return new DerivedColorPropertyVM(this.Data);
            }
            set
            {
            }
        }

        [DisplayName("GEO_LAYER")]
        [LogicalSortKey("C", "A")]
        [EditorTemplate("ColorAndNameEditorTemplate", ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        [Category("GEO_CHARACTERISTICS")]
        public NameAndColorVM LayerNameAndColor
        {
            get
            {
                // Read-only snapshot of the layer, rebuilt on each read; Data.Layer must not be
                // null. NameAndColorVM compares by value, so two snapshots of an unchanged layer
                // are equal.
                return new NameAndColorVM(Data.Layer.Name, Data.Layer.Color);
            }
        }


        [DisplayName("GEO_ISVISIBLE")]
        [LogicalSortKey("D", "A")]
        [Category("GEO_CHARACTERISTICS")]
        public bool IsVisible
        {
            get
            {
                return Data.IsVisible;
            }
            // Unlike Name, visibility is assigned directly, so no undo item is recorded for it.
            set
            {
                Data.IsVisible = value;
            }
        }

        /// <summary>
        /// Both relation lists are built from the same data and parent in the constructor; the
        /// source and target views differ only in the editor template that displays them.
        /// </summary>
        [DisplayName("GEO_RELATIONS_TO")]
        [Category("GEO_RELATIONS")]
        [LogicalSortKey("A", "Y")]
        [IsExpanded(true, false)]
        [EditorTemplate("GeometryRelationsSourceList", ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        public PropertyVM.GeometryRelationsListVM GeometryRelationsSource { get; }

        [DisplayName("GEO_RELATIONS_FROM")]
        [Category("GEO_RELATIONS")]
        [LogicalSortKey("B", "Y")]
        [IsExpanded(true, false)]
        [EditorTemplate("GeometryRelationsTargetList", ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        public PropertyVM.GeometryRelationsListVM GeometryRelationsTarget { get; }

        #endregion

        #region Debug

        [DisplayName("GEO_PROP_DEBUGID")]
        [LogicalSortKey("A", "z")]
        [Category("GEO_CAT_DEBUG")]
        [IsExpanded(false, true)]
        [DebugInfo]
        public int Id
        {
            get
            {
                // The id is cast to int for the debug row.
                return (int)Data.Id;
            }
        }

        #endregion

        [DisplayName("GEO_PROP_COMPONENTS")]
        [Category("GEO_CHARACTERISTICS")]
        [LogicalSortKey("J", "A")]
        [EditorTemplate("ComponentAssignmentEditor", ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml")]
        public PropertyVM.GeometryComponentsVM GeometryForComponents { get; }

        #endregion PropertyEditor-Properties

        /// <summary>
        /// The child view models are created before the PropertyChanged subscription, and the
        /// commands are created last.
        /// </summary>
        public BaseGeometryPropertyVM(T data, UndoRedoManager undoManager, MainWindowVM parentVM)
        {
            this.Data = data;
            this.undoRedoManager = undoManager;
            this.ParentVM = parentVM;
            this.GeometryRelationsSource = new PropertyVM.GeometryRelationsListVM(data, parentVM);
            this.GeometryRelationsTarget = new PropertyVM.GeometryRelationsListVM(data, parentVM);
            this.GeometryForComponents = new PropertyVM.GeometryComponentsVM(data, ParentVM);

            // Dispose removes this handler; without that, Data would keep this view model
            // reachable and keep raising notifications on it.
            this.Data.PropertyChanged += Data_PropertyChanged;

            this.ClearAllSourceRelationsCommand = new LCommand(x => OnClearAllRelationsCommand(clearSource: true));
            this.ClearAllTargetRelationsCommand = new LCommand(x => OnClearAllRelationsCommand(clearSource: false));
        }

        /// <summary>
        /// Builds a reference to the geometry from the project owner's GlobalID, asks the project's
        /// relation store for all relations of it, and keeps those where the geometry is the source
        /// (clearSource true) or the target. Example: with two outgoing relations and one incoming,
        /// clearSource true groups two removals and false groups one. With no match, an empty group
        /// is still registered.
        /// </summary>
        private void OnClearAllRelationsCommand(bool clearSource)
        {
            SimBaseGeometryReference georef = new SimBaseGeometryReference(ParentVM.ProjectData.Owner.GlobalID, Geometry);
            // Where is lazy; the query runs during the foreach below, before the group is
            // registered.
            var relations = ParentVM.ProjectData.GeometryRelations.GetRelationsOf(georef)
                .Where(x => clearSource ? x.Source.Equals(georef) : x.Target.Equals(georef));

            var undo = new GroupUndoItem();
            foreach (var relation in relations)
            {
                undo.Items.Add(new RemoveGeometryRelationUndoItem(relation));
            }

            // The group goes to ParentVM.UndoManager, not to the undoRedoManager passed to the
            // constructor.
            ParentVM.UndoManager.Register(undo);
        }

        /// <summary>
        /// Geometry property names missing from propertyTranslation are ignored. For example, a
        /// change to Name raises a notification for this view model's Name.
        /// </summary>
        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                foreach (var entry in propertyTranslation[e.PropertyName])
                    this.NotifyPropertyChanged(entry);
            }
        }

        /// <summary>
        /// The IsDisposed guard removes the handler only on the first call; base.Dispose runs every
        /// time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                this.Data.PropertyChanged -= Data_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
