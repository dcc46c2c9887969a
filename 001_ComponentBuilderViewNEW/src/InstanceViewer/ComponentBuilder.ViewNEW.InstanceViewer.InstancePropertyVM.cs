/*
 * Exposes an instance's name and propagation flag as editable property-editor rows, passing writes
 * straight to the instance, and its local id as a read-only debug row. The constructor subscribes
 * to the instance's PropertyChanged and relays only mapped names, so the editor refreshes when the
 * instance is changed elsewhere. Dispose removes that subscription.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using System.Collections.Generic;
using System.ComponentModel;
using SIMULTAN.UI.Controls.PropertyEditor;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// ViewModel to display a <see cref="SimComponentInstance"/> in a property editor
    /// </summary>
    public class InstancePropertyVM : ViewModelBase
    {
        SimComponentInstance instance;

        [DisplayName(nameof(Lang.CM_INSTANCEVIEWER_PROPS_NAME))]
        [LogicalSortKey("A", "A")]
        [Category(nameof(Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL))]
        public string Name
        {
            get { return this.instance.Name; }
            set { this.instance.Name = value; }
        }

        [DisplayName(nameof(Lang.CM_INSTANCEVIEWER_PROPS_PROPAGATE))]
        [LogicalSortKey("B", "A")]
        [Category(nameof(Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL))]
        public bool PropagateParameterChanges
        {
            get { return this.instance.PropagateParameterChanges; }
            set { this.instance.PropagateParameterChanges = value; }
        }

        /// <summary>
        /// Read-only debug row; the instance's local id is cast to int for display.
        /// </summary>
        [DisplayName(nameof(Lang.CM_INSTANCEVIEWER_PROPS_ID))]
        [LogicalSortKey("A", "B")]
        [IsExpanded(false, true)]
        [DebugInfo]
        [Category(nameof(Lang.CM_PROP_DEBUGCATEGORY))]
        public int Id => (int)instance.Id.LocalId;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="instance">The underlying <see cref="SimComponentInstance"/></param>
        public InstancePropertyVM(SimComponentInstance instance)
        {
            this.instance = instance;
            this.instance.PropertyChanged += Instance_PropertyChanged;
        }

        /// <summary>
        /// Maps an instance property name to the view-model properties to re-raise. Both entries
        /// map a name to itself, and names that are not listed raise nothing. The map is static, so
        /// all view models share it.
        /// </summary>
        private static Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(Name), new List<string>() { nameof(Name) } },
            { nameof(PropagateParameterChanges), new List<string>() { nameof(PropagateParameterChanges) } },
        };

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.TryGetValue(e.PropertyName, out var notifyProperties))
                notifyProperties.ForEach(x => NotifyPropertyChanged(x));
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The guard stops a second Dispose from unsubscribing again, while base.Dispose still
            // runs on every call.
            if (!IsDisposed)
            {
                instance.PropertyChanged -= Instance_PropertyChanged;
            }
            base.Dispose(disposing);
        }
    }
}
