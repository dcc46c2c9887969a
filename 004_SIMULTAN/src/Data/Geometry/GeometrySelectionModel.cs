using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Which kind of geometry can be selected
    /// </summary>
    public enum GeometrySelectionMode
    {
        /// <summary>
        /// All kinds of geometry
        /// </summary>
        All = 0,
        /// <summary>
        /// Only vertices
        /// </summary>
        Vertices,
        /// <summary>
        /// Only edges
        /// </summary>
        Edges,
        /// <summary>
        /// Only faces
        /// </summary>
        Faces,
        /// <summary>
        /// Only volumes
        /// </summary>
        Volumes,
    }

    /// <summary>
    /// Event arguments for the <see cref="GeometrySelectionModel.ActiveChanged"/> event
    /// </summary>
    public class ActiveGeometryChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The previously active geometry (may be null)
        /// </summary>
        public BaseGeometry OldValue { get; }
        /// <summary>
        /// The new active geometry (may be null)
        /// </summary>
        public BaseGeometry NewValue { get; }

        /// <summary>
        /// Initializes a new instance of the ActiveGeometryChangedEventArgs class
        /// </summary>
        /// <param name="oldValue">The previously active geometry</param>
        /// <param name="newValue">The new active geometry</param>
        public ActiveGeometryChangedEventArgs(BaseGeometry oldValue, BaseGeometry newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }

    /// <summary>
    /// Stores the selected geometry of a set of models. The last selected geometry is the active geometry
    /// </summary>
    public class GeometrySelectionModel
    {
        /// <summary>
        /// Why the selection has changed
        /// </summary>
        public enum SelectionChangedReason
        {
            /// <summary>
            /// Geometry has been selected
            /// </summary>
            Select,
            /// <summary>
            /// Geometry has been deselected
            /// </summary>
            Deselect,
            /// <summary>
            /// Selected geometry has been removed from its model (or its model has been removed)
            /// </summary>
            GeometryRemoved,
            /// <summary>
            /// Only the active geometry has changed
            /// </summary>
            ActiveGeometryChanged,
        }

        /// <summary>
        /// Event arguments for the <see cref="SelectionChanged"/> event
        /// </summary>
        public class SelectionChangedEventArgs : EventArgs
        {
            /// <summary>
            /// The reason
            /// </summary>
            public SelectionChangedReason Reason { get; }
            /// <summary>
            /// Newly selected geometry, null when none
            /// </summary>
            public IEnumerable<BaseGeometry> Added { get; }
            /// <summary>
            /// Deselected geometry, null when none
            /// </summary>
            public IEnumerable<BaseGeometry> Removed { get; }

            /// <summary>
            /// Initializes a new instance of the SelectionChangedEventArgs class
            /// </summary>
            /// <param name="reason">The reason</param>
            /// <param name="added">Newly selected geometry</param>
            /// <param name="removed">Deselected geometry</param>
            public SelectionChangedEventArgs(SelectionChangedReason reason, IEnumerable<BaseGeometry> added, IEnumerable<BaseGeometry> removed)
            {
                this.Reason = reason;
                this.Added = added;
                this.Removed = removed;
            }
        }

        /// <summary>
        /// Handler for the <see cref="SelectionChanged"/> event
        /// </summary>
        /// <param name="sender">The selection model</param>
        /// <param name="args">The event arguments</param>
        public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs args);

        /// <summary>
        /// Handler for the <see cref="ActiveChanged"/> event
        /// </summary>
        /// <param name="sender">The selection model</param>
        /// <param name="args">The event arguments</param>
        public delegate void ActiveChangedEventHandler(object sender, ActiveGeometryChangedEventArgs args);

        #region Properties

        /// <summary>
        /// The selected geometry in the order of selection
        /// </summary>
        public IReadOnlyList<BaseGeometry> SelectedGeometry => selected;
        private List<BaseGeometry> selected = new List<BaseGeometry>();
        private HashSet<BaseGeometry> selectedLookup = new HashSet<BaseGeometry>();

        /// <summary>
        /// The active geometry (the last selected geometry), null when nothing is selected
        /// </summary>
        public BaseGeometry ActiveGeometry
        {
            get { return activeGeometry; }
            private set
            {
                if (activeGeometry != value)
                {
                    var old = activeGeometry;
                    activeGeometry = value;
                    ActiveChanged?.Invoke(this, new ActiveGeometryChangedEventArgs(old, value));
                }
            }
        }
        private BaseGeometry activeGeometry;

        #endregion

        #region Events

        /// <summary>
        /// Invoked when geometry has been selected or deselected
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Invoked when the <see cref="ActiveGeometry"/> has changed
        /// </summary>
        public event ActiveChangedEventHandler ActiveChanged;

        #endregion

        private ObservableCollection<GeometryModel> models;

        /// <summary>
        /// Initializes a new instance of the GeometrySelectionModel class
        /// </summary>
        /// <param name="models">The models whose geometry can be selected. Geometry of models removed from the collection and
        /// geometry removed from the models is deselected</param>
        public GeometrySelectionModel(ObservableCollection<GeometryModel> models)
        {
            this.models = models;
            models.CollectionChanged += Models_CollectionChanged;
            foreach (var model in models)
                Attach(model);
        }

        #region Selection

        /// <summary>
        /// Selects one geometry and makes it the active geometry
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <param name="clearSelection">When True, the previous selection is cleared</param>
        public void Select(BaseGeometry geometry, bool clearSelection)
        {
            Select(new BaseGeometry[] { geometry }, clearSelection);
        }

        /// <summary>
        /// Selects geometry. The last geometry becomes the active geometry
        /// </summary>
        /// <param name="geometries">The geometry</param>
        /// <param name="clearSelection">When True, the previous selection is cleared</param>
        public void Select(IEnumerable<BaseGeometry> geometries, bool clearSelection)
        {
            var list = geometries.Where(x => x != null).ToList();
            List<BaseGeometry> removed = null;
            if (clearSelection)
            {
                var keep = new HashSet<BaseGeometry>(list);
                removed = selected.Where(x => !keep.Contains(x)).ToList();
                removed.ForEach(x => RemoveSelected(x));
            }

            var added = new List<BaseGeometry>();
            foreach (var geo in list)
                if (selectedLookup.Add(geo))
                {
                    selected.Add(geo);
                    added.Add(geo);
                }

            if (added.Count > 0 || (removed != null && removed.Count > 0))
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionChangedReason.Select,
                    added.Count > 0 ? added : null, removed != null && removed.Count > 0 ? removed : null));

            UpdateActive(list.LastOrDefault());
        }

        /// <summary>
        /// Deselects one geometry
        /// </summary>
        /// <param name="geometry">The geometry</param>
        public void Deselect(BaseGeometry geometry)
        {
            Deselect(new BaseGeometry[] { geometry });
        }

        /// <summary>
        /// Deselects geometry
        /// </summary>
        /// <param name="geometries">The geometry</param>
        public void Deselect(IEnumerable<BaseGeometry> geometries)
        {
            var removed = geometries.Where(x => x != null && RemoveSelected(x)).ToList();
            if (removed.Count > 0)
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionChangedReason.Deselect, null, removed));
            UpdateActive(null);
        }

        /// <summary>
        /// Selects the geometry when it is not selected, otherwise deselects it
        /// </summary>
        /// <param name="geometry">The geometry</param>
        public void ToggleSelection(BaseGeometry geometry)
        {
            if (IsSelected(geometry))
                Deselect(geometry);
            else
                Select(geometry, false);
        }

        /// <summary>
        /// Deselects everything
        /// </summary>
        public void Clear()
        {
            var removed = selected.ToList();
            selected.Clear();
            selectedLookup.Clear();
            if (removed.Count > 0)
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionChangedReason.Deselect, null, removed));
            UpdateActive(null);
        }

        /// <summary>
        /// Returns True when the geometry is selected
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>True when the geometry is selected</returns>
        public bool IsSelected(BaseGeometry geometry)
        {
            return geometry != null && selectedLookup.Contains(geometry);
        }

        /// <summary>
        /// Deselects geometry which is no longer part of one of the models
        /// </summary>
        public void MakeConsistent()
        {
            var valid = new HashSet<GeometryModelData>(models.Select(x => x.Geometry));
            var removed = selected.Where(x => !x.IsInModel || x.ModelGeometry == null || !valid.Contains(x.ModelGeometry)).ToList();
            removed.ForEach(x => RemoveSelected(x));
            if (removed.Count > 0)
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionChangedReason.GeometryRemoved, null, removed));
            UpdateActive(null);
        }

        private bool RemoveSelected(BaseGeometry geometry)
        {
            if (!selectedLookup.Remove(geometry))
                return false;
            selected.Remove(geometry);
            return true;
        }

        private void UpdateActive(BaseGeometry candidate)
        {
            var old = activeGeometry;
            if (candidate != null && selectedLookup.Contains(candidate))
                ActiveGeometry = candidate;
            else if (activeGeometry == null || !selectedLookup.Contains(activeGeometry))
                ActiveGeometry = selected.LastOrDefault();

            if (old != activeGeometry)
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionChangedReason.ActiveGeometryChanged, null, null));
        }

        #endregion

        #region Model events

        private void Models_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (GeometryModel model in e.OldItems)
                    Detach(model, model.Geometry);
            if (e.NewItems != null)
                foreach (GeometryModel model in e.NewItems)
                    Attach(model);
            MakeConsistent();
        }

        private void Attach(GeometryModel model)
        {
            model.Replaced += Model_Replaced;
            model.Geometry.TopologyChanged += Geometry_TopologyChanged;
        }

        private void Detach(GeometryModel model, GeometryModelData data)
        {
            model.Replaced -= Model_Replaced;
            data.TopologyChanged -= Geometry_TopologyChanged;
        }

        private void Model_Replaced(object sender, GeometryModelReplacedEventArgs e)
        {
            if (e.OldGeometry != null)
                e.OldGeometry.TopologyChanged -= Geometry_TopologyChanged;
            if (e.NewGeometry != null)
                e.NewGeometry.TopologyChanged += Geometry_TopologyChanged;
            MakeConsistent();
        }

        private void Geometry_TopologyChanged(object sender, IEnumerable<BaseGeometry> geometries)
        {
            if (geometries.Any(x => !x.IsInModel && selectedLookup.Contains(x)))
                MakeConsistent();
        }

        #endregion
    }
}
