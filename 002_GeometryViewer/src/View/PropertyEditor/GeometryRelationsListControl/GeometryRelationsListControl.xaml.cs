using GeometryViewer.View.PropertyEditor.PropertyVM;
using SIMULTAN.Data.Geometry;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GeometryViewer.View.PropertyEditor.GeometryRelationsListControl
{
    /// <summary>
    /// Lists the geometry relations which start (<see cref="GeometryRelationsListFilter.Source"/>) or end
    /// (<see cref="GeometryRelationsListFilter.Target"/>) at the selected geometries, one entry per other end of the relations
    /// </summary>
    public partial class GeometryRelationsListControl : UserControl, INotifyPropertyChanged
    {
        #region Dependency Property - Values

        /// <summary>
        /// The <see cref="GeometryRelationsListVM"/> of each selected geometry
        /// </summary>
        public System.Collections.IEnumerable Values
        {
            get { return (System.Collections.IEnumerable)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        /// <summary>
        /// Null when Values is null. Entries of other types are ignored.
        /// </summary>
        private IEnumerable<GeometryRelationsListVM> TypedValues => this.Values?.OfType<GeometryRelationsListVM>();

        /// <summary>
        /// Dependency Property for <see cref="Values"/>
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values",
                typeof(System.Collections.IEnumerable),
                typeof(GeometryRelationsListControl),
                new PropertyMetadata(null, ValuesPropertyChanged));

        private static void ValuesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (GeometryRelationsListControl)d;
            var oldVM = control.MainWindowVM;

            // Only the first entry's MainWindowVM is used for the whole selection.
            control.MainWindowVM = control.TypedValues?.FirstOrDefault()?.MainWindowVM;
            control.ReattachEvents(oldVM?.ProjectData.GeometryRelations, control.MainWindowVM?.ProjectData.GeometryRelations);
        }

        #endregion

        #region Dependency Property - Filter

        /// <summary>
        /// Whether the relations starting at the selected geometries or the ones ending at them are listed
        /// </summary>
        public GeometryRelationsListFilter Filter
        {
            get { return (GeometryRelationsListFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Dependency Property for <see cref="Filter"/>
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter",
                typeof(GeometryRelationsListFilter),
                typeof(GeometryRelationsListControl),
                new PropertyMetadata(GeometryRelationsListFilter.Source, FilterPropertyChanged));

        private static void FilterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (GeometryRelationsListControl)d;
            if (control.IsLoaded)
                control.UpdateEntries();
        }

        #endregion

        #region Binding: MainWindowVM

        /// <summary>
        /// Access to the main <see cref="MainWindowVM"/> of the selected geometries
        /// </summary>
        public MainWindowVM MainWindowVM { get; private set; }

        #endregion

        #region Binding: Entries

        private IEnumerable<BaseGeometryRelationListEntryVM> entries;
        /// <summary>
        /// One entry per other end of the listed relations, and one for the relations not shared by all selected geometries
        /// </summary>
        public IEnumerable<BaseGeometryRelationListEntryVM> Entries
        {
            get => entries;
            private set
            {
                this.entries = value;
                NotifyPropertyChanged(nameof(Entries));
            }
        }

        #endregion

        /// <summary>
        /// The relations whose changes (source, target, type) rebuild the list: all relations of the selected geometries
        /// </summary>
        private List<SimGeometryRelation> attachedRelations = new List<SimGeometryRelation>();

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string property = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public GeometryRelationsListControl()
        {
            this.Loaded += GeometryRelationsListControl_Loaded;
            this.Unloaded += GeometryRelationsListControl_Unloaded;

            InitializeComponent();
        }

        /// <summary>
        /// Values may be set before the control is loaded; ReattachEvents subscribes only when IsLoaded
        /// </summary>
        private void GeometryRelationsListControl_Loaded(object sender, RoutedEventArgs e)
        {
            ReattachEvents(null, this.MainWindowVM?.ProjectData.GeometryRelations);
        }

        private void GeometryRelationsListControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ReattachEvents(this.MainWindowVM?.ProjectData.GeometryRelations, null);
        }

        private void ReattachEvents(SimGeometryRelationCollection oldRelations, SimGeometryRelationCollection newRelations)
        {
            if (oldRelations != null)
            {
                oldRelations.CollectionChanged -= GeometryRelations_CollectionChanged;
            }
            AttachRelations(Enumerable.Empty<SimGeometryRelation>());
            this.Entries = null;

            // Subscribing only while loaded keeps the collection from holding on to an unloaded control
            if (newRelations != null && this.IsLoaded)
            {
                newRelations.CollectionChanged += GeometryRelations_CollectionChanged;
                UpdateEntries();
            }
        }

        /// <summary>
        /// Replaces the relations whose changes are watched
        /// </summary>
        private void AttachRelations(IEnumerable<SimGeometryRelation> relations)
        {
            foreach (var relation in this.attachedRelations)
                relation.PropertyChanged -= Relation_PropertyChanged;

            this.attachedRelations = relations.ToList();

            foreach (var relation in this.attachedRelations)
                relation.PropertyChanged += Relation_PropertyChanged;
        }

        private void GeometryRelations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateEntries();
        }

        /// <summary>
        /// A swapped, retargeted or retyped relation may move to another entry or list
        /// </summary>
        private void Relation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateEntries();
        }

        /// <summary>
        /// Groups the relations of each selected geometry by their other end and relation type. Groups found for every selected
        /// geometry become one entry each, the relations of all other groups go into one <see cref="GeometryRelationDifferentListEntryVM"/>
        /// </summary>
        private void UpdateEntries()
        {
            if (this.Values == null || this.MainWindowVM == null)
            {
                AttachRelations(Enumerable.Empty<SimGeometryRelation>());
                this.Entries = null;
                return;
            }

            var projectData = this.MainWindowVM.ProjectData;
            var references = this.TypedValues.Select(x => new SimBaseGeometryReference(projectData.Owner.GlobalID, x.Geometry)).Distinct().ToList();

            var relationsOfGeometries = references.SelectMany(x => projectData.GeometryRelations.GetRelationsOf(x)).Distinct().ToList();
            AttachRelations(relationsOfGeometries);

            // Per selected geometry: its relations by (other end, relation type)
            var groupsPerGeometry = references.Select(reference => relationsOfGeometries
                .Where(x => (this.Filter == GeometryRelationsListFilter.Source ? x.Source : x.Target).Equals(reference))
                .GroupBy(x => (other: this.Filter == GeometryRelationsListFilter.Source ? x.Target : x.Source, type: x.RelationType))
                .ToList()).ToList();

            var commonKeys = groupsPerGeometry.Select(x => x.Select(g => g.Key))
                .Aggregate((common, keys) => common.Intersect(keys))
                .ToList();

            var entries = new List<BaseGeometryRelationListEntryVM>();
            foreach (var key in commonKeys)
            {
                var relations = groupsPerGeometry.SelectMany(x => x.Where(g => g.Key.Equals(key)).SelectMany(g => g)).ToList();
                entries.Add(CreateEntry(relations, key.other));
            }

            var differentRelations = groupsPerGeometry.SelectMany(x => x.Where(g => !commonKeys.Contains(g.Key)).SelectMany(g => g)).ToList();
            if (differentRelations.Count > 0)
                entries.Add(new GeometryRelationDifferentListEntryVM(differentRelations, this.Filter, this.MainWindowVM));

            this.Entries = entries;
        }

        /// <summary>
        /// Creates the entry for relations whose other end is the reference: the geometry in a loaded model, the reference to a
        /// file that is not loaded, or the reference to a geometry missing from its loaded file (or from the project)
        /// </summary>
        private BaseGeometryRelationListEntryVM CreateEntry(List<SimGeometryRelation> relations, SimBaseGeometryReference other)
        {
            var projectData = this.MainWindowVM.ProjectData;
            if (other.ProjectId == projectData.Owner.GlobalID)
            {
                var model = this.MainWindowVM.Models.FirstOrDefault(x => x.File.Key == other.FileId);
                if (model != null)
                {
                    var geometry = model.Geometry.GeometryFromId(other.BaseGeometryId);
                    if (geometry != null)
                        return new GeometryRelationListEntryVM(relations, geometry, this.Filter, this.MainWindowVM);
                }
                else
                {
                    var file = projectData.AssetManager.GetResource(other.FileId);
                    if (file != null)
                        return new GeometryRelationNotLoadedListEntryVM(relations, file, other, this.Filter, this.MainWindowVM);
                }
            }

            return new GeometryRelationMissingListEntryVM(relations, other, this.Filter, this.MainWindowVM);
        }
    }
}
