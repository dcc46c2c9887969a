using SIMULTAN.Data.Components;
using SIMULTAN.UI.Controls.PropertyEditor;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Components.InstanceViewer
{
    /// <summary>
    /// A view model for the properties of a SimComponentInstance
    /// </summary>
    public class InstancePropertyVM : SIMULTAN.UI.ViewModelBase
    {
        private SimComponentInstance instance;

        /// <summary>
        /// The Name of the <see cref="SimComponentInstance"/>
        /// </summary>
        [DisplayName("CM_INSTANCEVIEWER_PROPS_NAME"), LogicalSortKey("A", "A"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL")]
        public string Name
        {
            // Read-only and not re-notified; a rename of the instance shows only after the sheet
            // is rebuilt.
            get { return this.instance.Name; }
        }

        /// <summary>
        /// Should parameter values changes be propagated to the corresponding parameter?
        /// </summary>
        [DisplayName("CM_INSTANCEVIEWER_PROPS_PROPAGATE"), LogicalSortKey("B", "A"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL")]
        public bool PropagateParameterChanges
        {
            get => this.instance.PropagateParameterChanges;
            // Writes straight into the instance; the UI refresh comes back through
            // Instance_PropertyChanged, not from this setter.
            set => this.instance.PropagateParameterChanges = value;
        }

        /// <summary>
        /// The local part of the Id
        /// </summary>
        [DisplayName("CM_INSTANCEVIEWER_PROPS_ID"), LogicalSortKey("A", "B"), Category("CM_PROP_DEBUGCATEGORY"), IsExpanded(false, true), DebugInfo]
        public int Id
        {
            // Only the local part of the id is shown, cast to int.
            get { return (int)this.instance.Id.LocalId; }
        }

        /// <summary>
        /// Creates a new view model
        /// </summary>
        /// <param name="instance">The component instance to view</param>
        public InstancePropertyVM(SimComponentInstance instance)
        {
            this.instance = instance;
            // This subscription keeps the view model reachable from the instance until Dispose
            // removes it.
            this.instance.PropertyChanged += Instance_PropertyChanged;
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this property is relayed; Name and Id changes raise nothing here.
            if (e.PropertyName == nameof(SimComponentInstance.PropagateParameterChanges))
                NotifyPropertyChanged(nameof(PropagateParameterChanges));
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                // Guarded by IsDisposed so a second Dispose does not try to unsubscribe again.
                this.instance.PropertyChanged -= Instance_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
