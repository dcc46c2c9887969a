using SIMULTAN.UI;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// VM of a list item containing a combobox with the selection of properties
    /// </summary>
    public abstract class DataMappingPropertiesListItemVM : ViewModelBase
    {
        /// <summary>
        /// Available properties
        /// </summary>
        public IEnumerable<DataMappingPropertyVM> AvailableProperties { get; }

        /// <summary>
        /// The index within the parent
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// The selected property
        /// </summary>
        public abstract DataMappingPropertyVM SelectedProperty { get; set; }

        /// <summary>
        /// Command to remove the item
        /// </summary>
        public ICommand RemoveCommand { get; }
        /// <summary>
        /// Called by RemoveCommand; it must remove the item at Index from the underlying rule, and
        /// the list is expected to be rebuilt afterwards because indices of later items shift.
        /// </summary>
        protected abstract void OnRemoveCommand();

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="availableProperties">Available properties</param>
        /// <param name="index">The index of this item</param>
        protected DataMappingPropertiesListItemVM(IEnumerable<DataMappingPropertyVM> availableProperties, int index)
        {
            // Kept as given and enumerated on each read of SelectedProperty, so a lazy sequence is
            // re-evaluated every time.
            this.AvailableProperties = availableProperties;
            this.Index = index;

            // The command ignores its parameter and has no can-execute check, so it is always
            // enabled.
            this.RemoveCommand = new LCommand((x) => this.OnRemoveCommand());
        }

        /// <summary>
        /// Notify the view that this view model instance has changed
        /// </summary>
        public abstract void Invalidate();
    }
}
