using SIMULTAN;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.PropertyEditor
{
    /// <summary>
    /// Viewmodel for the <see cref="PropertyEditorWidget"/>
    /// </summary>
    [ContextRibbonGroup(showGroup: false)]
    public class PropertyEditorVM : BaseDockWidgetVM, IPropertyEditorService
    {
        /// <summary>
        /// Decides whether the current items are disposed when they are replaced; set by SetItems
        /// after the assignment so it applies to the items it sets.
        /// </summary>
        private bool disposeItems = true;

        /// <summary>
        /// The items of the PropertyEditor
        /// </summary>
        public IReadOnlyCollection<PropertyItemsGroup> Items
        {
            get { return items; }
            private set
            {
                // Disposes the previous items before replacing them, using the flag as it stands
                // at that moment. Null items are skipped.
                if (disposeItems) items?.ForEach(x => x.Dispose());
                items = value;
                this.NotifyPropertyChanged();
            }
        }
        private IReadOnlyCollection<PropertyItemsGroup> items;



        public PropertyItemsGroup SelectedGroup
        {
            get { return selectedGroup; }
            set { selectedGroup = value; this.NotifyPropertyChanged(); }
        }
        private PropertyItemsGroup selectedGroup;

        public PropertyEditorSortMode SortMode
        {
            // The sort mode lives in the application settings, so it is shared with every editor
            // instance and persists with the settings.
            get { return Settings.AppSettings.Instance.PropertySortMode; }
            set { Settings.AppSettings.Instance.PropertySortMode = value; }
        }

        /// <summary>
        /// Creates a new <see cref="PropertyEditorVM"/>
        /// </summary>
        /// <param name="serviceProvider">The service provider of the view model.</param>
        public PropertyEditorVM(IServicesProvider serviceProvider) :
            base("PropertyEditorVM", serviceProvider)
        {
            Title = Lang.CM_TITLE_PROPERTYEDITOR;
        }

        /// <summary>
        /// Clears the PropertyEditor
        /// </summary>
        public void ClearItems()
        {
            // Disposes the current items only if they were set with dispose true.
            Items = null;
        }
        /// <summary>
        /// Sets the items of the widget
        /// </summary>
        /// <param name="items">The items. Type of the values: <see cref="PropertyItem"/></param>
        /// <param name="dispose">True, to dispose <paramref name="items"/> on <see cref="ClearItems"/>, otherwise false.</param>
        public void SetItems(IReadOnlyCollection<PropertyItemsGroup> items, bool dispose = true)
        {
            // Set after Items: the setter disposes the old items by the flag they were set with.
            this.Items = items;
            this.disposeItems = dispose;
        }

    }
}
