using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.UndoRedo;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace GeometryViewer.View.PropertyEditor
{
    /// <summary>
    /// View model for the <see cref="PropertyEditorControl"/>
    /// </summary>
    [ContextRibbonGroup(false)]
    public class PropertyEditorVM : BaseDockWidgetVM
    {
        private ObservableCollection<PropertyItemsGroup> items;
        private PropertyItemsGroup selectedGroup;
        /// <summary>
        /// Each layer is recorded only once, so Layer_PropertyChanged runs once per change even
        /// when several selected geometries share that layer.
        /// </summary>
        private HashSet<Layer> layerWithPropertyChanged = new HashSet<Layer>();

        /// <summary>
        /// Main window view model
        /// </summary>
        public MainWindowVM ParentVM { get; set; }

        /// <summary>
        /// Property storing properties
        /// </summary>
        public ObservableCollection<PropertyItemsGroup> Items => items;

        /// <summary>
        /// Undo manager
        /// </summary>
        public UndoRedoManager UndoManager { get; set; }

        /// <summary>
        /// Currently selected property item group
        /// </summary>
        public PropertyItemsGroup SelectedGroup
        {
            get { return selectedGroup; }
            // Each change of selection rebuilds the layer subscriptions so that only layers of the
            // shown geometry refresh the editor.
            set { selectedGroup = value; NotifyPropertyChanged(nameof(SelectedGroup)); UpdateLayerEventHandler(); }
        }

        /// <summary>
        /// Creates a new instance of <see cref="PropertyEditorVM"/>
        /// </summary>
        /// <param name="parentVM">parent view model</param>
        /// <param name="serviceProvider">Service provider</param>
        public PropertyEditorVM(MainWindowVM parentVM, SIMULTAN.Utils.IServicesProvider serviceProvider) : base("PropertyEditorVM", serviceProvider)
        {
            SupportsReopen = true;
            Title = SIMULTAN.Lang.CM_TITLE_PROPERTYEDITOR;

            this.UndoManager = parentVM.UndoManager;
            this.ParentVM = parentVM;

            //Property storing list
            this.items = new ObservableCollection<PropertyItemsGroup>();
        }

        /// <summary>
        /// Adds a new property item
        /// </summary>
        /// <param name="group">new property itme group</param>
        public void AddItem(PropertyItemsGroup group)
        {
            this.items.Add(group);
        }
        /// <summary>
        /// Adds a new property item at the specified index
        /// </summary>
        /// <param name="idx">Index</param>
        /// <param name="group">Property item group</param>
        public void InsertItem(int idx, PropertyItemsGroup group)
        {
            this.items.Insert(idx, group);
        }
        /// <summary>
        /// Clears all present items
        /// </summary>
        public void ClearItems()
        {
            // The groups are disposed before they are removed, because Clear drops the references
            // and they could not be disposed afterwards.
            foreach (var item in items)
            {
                item.Dispose();
            }
            this.items.Clear();
        }

        /// <inheritdoc/>
        public override void OnTabSelected()
        {
            this.IsFocused = true;
        }

        /// <summary>
        /// Gets all properties
        /// </summary>
        public IReadOnlyCollection<PropertyItemsGroup> GetItems()
        {
            return this.Items;
        }

        private void UpdateLayerEventHandler()
        {
            // Unregister all events
            foreach (Layer layer in layerWithPropertyChanged)
            {
                layer.PropertyChanged -= Layer_PropertyChanged;
            }
            layerWithPropertyChanged.Clear();

            if (SelectedGroup != null)
            {
                foreach (PropertyEditorTypeDescriptor propertyEditor in SelectedGroup.Items.OfType<PropertyEditorTypeDescriptor>())
                {
                    if (propertyEditor.Value is BaseGeometryPropertyVM baseGeometryValue)
                    {
                        // Geometry that has no layer is skipped, and the set keeps one layer from
                        // being hooked twice.
                        if (baseGeometryValue.Geometry.Layer != null && !layerWithPropertyChanged.Contains(baseGeometryValue.Geometry.Layer))
                        {
                            layerWithPropertyChanged.Add(baseGeometryValue.Geometry.Layer);
                            baseGeometryValue.Geometry.Layer.PropertyChanged += Layer_PropertyChanged;
                        }
                    }
                }
            }
        }

        private void Layer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a layer's name or colour changes what the rows show; every row in every group
            // is then forced to refresh, not only the rows that belong to that layer.
            if (e.PropertyName == nameof(Layer.Name) || e.PropertyName == nameof(Layer.Color))
            {
                // Update properties that reference this
                foreach (PropertyItemsGroup group in this.Items)
                {
                    foreach (PropertyItemsCategory category in group.Categories)
                    {
                        category.Rows.ForEach(r => r.ForceUpdate());
                    }
                }
            }
        }
    }
}
