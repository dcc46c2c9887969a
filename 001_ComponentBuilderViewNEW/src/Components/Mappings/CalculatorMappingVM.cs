using ComponentBuilder.ViewNEW.Components;
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using System.ComponentModel;
using System.Collections.Generic;
using SIMULTAN.Utils;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using System.Windows;
using System.Windows.Input;
using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.Components.Mappings
{
    /// <summary>
    /// ViewModel for a <see cref="CalculatorMapping"/>
    /// </summary>
    public class CalculatorMappingVM : ServiceProviderVM
    {


        /// <summary>
        /// The corresponding <see cref="CalculatorMapping"/>
        /// </summary>
        public CalculatorMapping Mapping { get; }

        /// <summary>
        /// The parent VM
        /// </summary>
        public CalculatorMappingListVM ParentVM { get; }

        /// <summary>
        /// Command to remove this <see cref="CalculatorMapping"/> from the <see cref="SimComponent"/> it belongs to.
        /// </summary>
        public ICommand RemoveCommand { get; }

        /// <summary>
        /// Command to edit the <see cref="CalculatorMapping"/>
        /// </summary>
        public ICommand EditCommand { get; }

        /// <summary>
        /// The name of the <see cref="Mapping"/>
        /// </summary>
        public string Name { get { return this.Mapping.Name; } }

        /// <summary>
        /// Maps a property name of the core mapping to the view model properties that depend on it;
        /// a change to Name on the mapping raises PropertyChanged for Name here.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>
        {
            { nameof(CalculatorMapping.Name), new List<string> { nameof(Name) } }
        };

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="mapping">The mapping to show</param>
        /// <param name="parentVM">The parent VM instance</param>
        /// <param name="serviceProvider">The service provider</param>
        public CalculatorMappingVM(CalculatorMapping mapping, CalculatorMappingListVM parentVM, IServicesProvider serviceProvider) : base(serviceProvider)
        {
            this.ParentVM = parentVM;
            this.Mapping = mapping;
            // This handler holds the view model in the mapping's event list until Dispose unhooks
            // it, which the parent list does when the mapping is removed.
            this.Mapping.PropertyChanged += Mapping_PropertyChanged;

            this.RemoveCommand = new LCommand(x => OnRemoveCommand());
            this.EditCommand = new LCommand(x => OnEditCommand());
        }

        private void Mapping_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // propertyTranslation is a static Core-Name -> VM-Names Dictionary
            // this Dictionary is not complete, and CoreNames are missing
            // the change is ignored then
            if (propertyTranslation.TryGetValue(e.PropertyName, out var vmPropertyNames))
                vmPropertyNames.ForEach(x => NotifyPropertyChanged(x));
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                this.Mapping.PropertyChanged -= Mapping_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Remove this <see cref="Mapping"/> from the <see cref="SimComponent"/> it belongs to
        /// </summary>
        private void OnRemoveCommand()
        {
            // Mapping collection is observed in the view model: the view model is removed when the mapping is removed.
            ComponentMapping.RemoveMapping(ParentVM.Component, this.Mapping);
            // Called after removal so the error state reflects the component without this mapping.
            ParentVM.ComponentList.GetVM(ParentVM.Component).NotifyErrorsChanged();
        }

        /// <summary>
        /// Opens a new window with this <see cref="CalculatorMapping"/> to edit it.
        /// </summary>
        private void OnEditCommand()
        {
            var mappingWindowVM = new EditMappingWindowVM(this.Mapping, ParentVM.Component, ParentVM.RootProject, ServiceProvider);
            var mappingWindow = new EditMappingWindow(mappingWindowVM) { Owner = ServiceProvider.GetService<Window>() };
            // A cancelled edit commits nothing and leaves the error state as it was; only a
            // confirmed dialog writes the changes and refreshes errors.
            if (mappingWindow.ShowWindowDialog() == true)
            {
                mappingWindowVM.CommitChanges();
                ParentVM.ComponentList.GetVM(ParentVM.Component).NotifyErrorsChanged();
            }
        }

    }
}
