using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SIMULTAN.Data;
using SIMULTAN.UI.Services.GenericWPFService.ValueFieldFilters;
using SIMULTAN.UI.Services;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.ValueFields.ValueFieldSelection
{
    /// <summary>
    /// Control with which a <see cref="SimMultiValue"/> can be selected
    /// </summary>
    public class SelectValueFieldControl : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// The selected <see cref="SimMultiValue"/>
        /// </summary>
        public SimMultiValue SelectedMultiValue
        {
            get => (SimMultiValue)GetValue(SelectedMultiValueProperty);
            set => SetValue(SelectedMultiValueProperty, value);
        }
        /// <summary>
        /// Backend dependency property for <see cref="SelectedMultiValue"/>
        /// </summary>
        public static readonly DependencyProperty SelectedMultiValueProperty = DependencyProperty.Register("SelectedMultiValue", typeof(SimMultiValue), typeof(SelectValueFieldControl),
            new PropertyMetadata(null, new PropertyChangedCallback(SelectedMultiValue_Changed)));

        /// <summary>
        /// TableName and TableType are computed from SelectedMultiValue and have no storage of
        /// their own. Bindings only refresh them through these notifications, so a new derived
        /// property needs one here too.
        /// </summary>
        private static void SelectedMultiValue_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrlA = (SelectValueFieldControl)d;
            ctrlA.NotifyPropertyChanged(nameof(TableName));
            ctrlA.NotifyPropertyChanged(nameof(TableType));
        }

        /// <summary>
        /// The <see cref="IServicesProvider"/> for the current entry point
        /// </summary>
        public IServicesProvider ServicesProvider
        {
            get => (IServicesProvider)GetValue(ServicesProviderProperty);
            set => SetValue(ServicesProviderProperty, value);
        }
        /// <summary>
        /// Backend dependency property for <see cref="ServicesProvider"/>
        /// </summary>
        public static readonly DependencyProperty ServicesProviderProperty = DependencyProperty.Register("ServicesProvider", typeof(IServicesProvider), typeof(SelectValueFieldControl),
            new PropertyMetadata(null));
        /// <summary>
        /// The multi value collection from which the selection can be made
        /// </summary>
        public SimMultiValueCollection MultiValueFactory
        {
            get => (SimMultiValueCollection)GetValue(MultiValueFactoryProperty);
            set => SetValue(MultiValueFactoryProperty, value);
        }
        /// <summary>
        /// Backend dependency property for <see cref="MultiValueFactory"/>
        /// </summary>
        public static readonly DependencyProperty MultiValueFactoryProperty = DependencyProperty.Register("MultiValueFactory", typeof(SimMultiValueCollection), typeof(SelectValueFieldControl),
            new PropertyMetadata(null));
        /// <summary>
        /// The allowed <see cref="SimMultiValueType"/>s. The user can only select value fields from these tables
        /// </summary>
        public List<SimMultiValueType> AllowedTypes { get; set; } = new List<SimMultiValueType>() { SimMultiValueType.BigTable };
        /// <summary>
        /// Indicates wether the current selection is valid or not
        /// </summary>
        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }
        /// <summary>
        /// Backend dependency property for <see cref="IsValid"/>
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register("IsValid", typeof(bool), typeof(SelectValueFieldControl),
            new PropertyMetadata(true));

        /// <summary>
        /// The name of the value field table. Used for databinding
        /// </summary>
        public string TableName => this.SelectedMultiValue?.Name;
        /// <summary>
        /// The type of the value fields. Used for databinding
        /// </summary>
        public SimMultiValueType TableType => this.SelectedMultiValue?.MVType ?? SimMultiValueType.BigTable;
        /// <summary>
        /// Command to open the selection dialog
        /// </summary>
        public ICommand SelectMultiValueCommand { get; }

        /// <summary>
        /// Called when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies that a property has changed
        /// </summary>
        /// <param name="propertyName">The name of the changed property</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Creates a new <see cref="SelectValueFieldControl"/>
        /// </summary>
        public SelectValueFieldControl()
        {
            this.SelectMultiValueCommand = new LCommand(x => OnSelectMultiValueCommand());
        }

        private void OnSelectMultiValueCommand()
        {
            // Window.GetWindow returns null when the control is not hosted in a window, and the
            // dialog then opens without an owner.
            var owner = Window.GetWindow(this);
            // AllowedTypes is read each time the dialog opens, so later changes to the list affect
            // the next opening. By default only BigTable fields can be picked.
            var vm = new SelectValueFieldDialogVM(this.MultiValueFactory, new ValueFieldTypeFilter(this.AllowedTypes), this.ServicesProvider);
            // Only the first group is expanded and searched for the current choice, so the view
            // model must supply at least one group.
            vm.Groups[0].IsExpanded = true;

            //Scroll to selected value field
            if (this.SelectedMultiValue != null)
            {
                // Matched by reference. If the current value is not among the first group's
                // fields, the dialog opens with nothing marked.
                var selectedValueField = vm.Groups[0].Fields.FirstOrDefault(x => x.Field == this.SelectedMultiValue);
                if(selectedValueField != null)
                {
                    selectedValueField.IsSelected = true;
                    selectedValueField.BringIntoView();
                }
            }

            SelectValueFieldDialog dlg = new SelectValueFieldDialog(vm) { Owner = owner };
            // The result is a nullable bool, and only an explicit true counts. Cancelling or
            // closing the dialog keeps the previous selection.
            if (dlg.ShowWindowDialog() == true)
            {
                // Setting the dependency property runs SelectedMultiValue_Changed, which refreshes
                // TableName and TableType.
                this.SelectedMultiValue = vm.SelectedItem;
            }
        }
    }
}
