using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.UI.Helpers;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Base class for the property view of a <see cref="ComponentListParameterVM"/>
    /// </summary>
    public abstract class BaseParameterPropertyVM : ViewModelBase
    {
        internal SimUsersManager usersManager;
        internal MainWindowVM mainWindowVM;
        #region Attributes

        /// <summary>
        /// Mapping table between property names of <see cref="SimParameter.INotifyPropertyChanged"/> and <see cref="BaseParameterPropertyVM"/>
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation = new Dictionary<string, string>
        {
            {"NameTaxonomyEntry", "TaxonomyEntry" },
            {"Description", "TextValue" },
            { "Category", "Category" },
            { "Propagation", "Source" }
        };

        #endregion

        #region Base Properties
        /// <summary>
        /// Gets the underlying parameter
        /// </summary>
        [Browsable(false)]
        public SimBaseParameter Parameter { get; }
        #endregion

        #region General Category

        /// <summary>
        /// Gets or sets the taxonomy entry containing the name of the parameter.
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_NAME")]
        [Category("CM_PROP_PARAMETER_CATEGORY_GENERAL")]
        [LogicalSortKey("A", "A")]
        [ParameterWritePermission(SimParameterOperations.SetContent)]
        [EditorTemplate("TaxonomyEntry_SelectionControl", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public TaxonomyEntriesSelectionVM TaxonomyEntry
        {
            // A new selection object is built on every read, so edits only apply when they are
            // assigned back.
            get => new TaxonomyEntriesSelectionVM(Parameter.NameTaxonomyEntry);
            set
            {
                // With no entry chosen, the typed text becomes a plain string name.
                if (value.Entry != null)
                    Parameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(new SimTaxonomyEntryReference(value.Entry));
                else
                {
                    var name = value.Name;
                    Parameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(value.Name);
                }
            }
        }

        /// <summary>
        /// Gets or sets the the <see cref="SimCategory"/> of this parameter
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_CATEGORY")]
        [Category("CM_PROP_PARAMETER_CATEGORY_GENERAL")]
        [LogicalSortKey("C", "A")]
        [ParameterWritePermission(SimParameterOperations.SetContent)]
        public SimCategory Category
        {
            get => Parameter.Category;
            set => Parameter.Category = value;
        }

        /// <summary>
        /// Gets or sets the text value of the parameter
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_TEXTVALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("E", "B")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public string TextValue
        {
            get => Parameter.Description;
            set => Parameter.Description = value;
        }

        /// <summary>
        /// Gets or sets the source of the parameter
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_SOURCE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_GENERAL")]
        [LogicalSortKey("B", "A")]
        public InfoFlowEditValue Source
        {
            // The allowed info flows come from the derived class; if it never sets them, the
            // editor gets null.
            get => new InfoFlowEditValue(Parameter.Propagation, allowedInfoFlows);
            set => Parameter.Propagation = value.Value;
        }

        protected List<SimInfoFlow> allowedInfoFlows;

        /// <summary>
        /// Gets or sets the <see cref="SimParameterInstancePropagation"/> of this parameter
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_PROPAGATION")]
        [Category("CM_PROP_PARAMETER_CATEGORY_GENERAL")]
        [LogicalSortKey("B", "B")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public SimParameterInstancePropagation InstancePropagation
        {
            get => Parameter.InstancePropagationMode;
            set => Parameter.InstancePropagationMode = value;
        }

        #endregion

        #region Value Category

        /// <summary>
        /// Gets or sets the value pointer filter of the parameter
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_VALUE_FILTER")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("F", "B")]
        [EditorTemplate("MultiTaxonomyEntry_SelectionControl", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public MultiTaxonomyEntrySelectionVM FilterTags
        {
            get
            {
                // Filter tags exist only for geometry sources; any other source shows an empty
                // selection and ignores writes.
                if (Parameter.ValueSource != null && Parameter.ValueSource is SimGeometryParameterSource geoSource)
                {
                    return new MultiTaxonomyEntrySelectionVM(geoSource.FilterTags.Select(x => new TaxonomyEntryListEntryVM(x.Target)));
                }
                return new MultiTaxonomyEntrySelectionVM();
            }
            set
            {
                if (Parameter.ValueSource != null && Parameter.ValueSource is SimGeometryParameterSource geoSource)
                {
                    // Replaces the whole tag list, so the assigned selection must hold every tag
                    // to keep.
                    geoSource.FilterTags.Clear();
                    geoSource.FilterTags.AddRange(value.Select(x => new SimTaxonomyEntryReference(x.Entry)));
                }
            }
        }

        #endregion

        #region Debug Category
        /// <summary>
        /// Gets the id of the Parameter. This name follows the Id naming convention.
        /// To avoid changing error markings, do not change the name.
        /// </summary>
        [Category("CM_PROP_DEBUGCATEGORY")]
        [DisplayName("CM_PROP_ID")]
        [LogicalSortKey("A", "Z")]
        [IsExpanded(false, true)]
        [DebugInfo]
        public int Id
        {
            // The local id is cast to int, so values above int.MaxValue would wrap.
            get => (int)Parameter.Id.LocalId;
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the command to reset the parameter value
        /// </summary>
        [Browsable(false)]
        public LCommand ResetCommand { get; }

        /// <summary>
        /// Gets the command to remove the value of this component parameter
        /// </summary>
        [Browsable(false)]
        public LCommand RemoveCommand { get; }

        /// <summary>
        /// Gets the command to create missing parameters
        /// </summary>
        [Browsable(false)]
        public ICommand CreateParametersCommand { get; }

        /// <summary>
        /// Gets the command to open the SelectMultiValue dialog
        /// </summary>
        [Browsable(false)]
        [CommandConverter(typeof(SelectMVConverter))]
        public ICommand OpenSelectValueFieldDialogCommand { get; }

        /// <summary>
        /// Gets the command to select the currently defined value (in the list tab)
        /// </summary>
        [Browsable(false)]
        public LCommand JumpToSelectedCommand { get; }

        /// <summary>
        /// Gets the command to duplicate the value field of the pointer
        /// </summary>
        [Browsable(false)]
        public LCommand DuplicateValueFieldCommand { get; }

        /// <summary>
        /// Gets the command to clear the taxonomy entry value of this component parameter
        /// </summary>
        [Browsable(false)]
        public LCommand ClearTaxonomyEntryCommand { get; }
        #endregion

        /// <summary>
        /// Gets if the parameter definition in the node is read-only
        /// </summary>
        [Browsable(false)]
        public bool IsReadOnly { get; }

        /// <summary>
        /// Created a new <see cref="BaseParameterPropertyVM"/>
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="isReadOnly"></param>
        public BaseParameterPropertyVM(SimBaseParameter parameter, bool isReadOnly, MainWindowVM mainWindowVM, SimUsersManager usersManager)
        {
            this.Parameter = parameter;
            this.mainWindowVM = mainWindowVM;
            this.usersManager = usersManager;
            this.IsReadOnly = isReadOnly;

            Parameter.PropertyChanged += Parameter_PropertyChanged;

            // Each command's CanExecute checks write access for the current user and the allowed
            // operations, so the UI disables actions the data model would reject.
            ResetCommand = new LCommand(x => { OnResetCommand(); }, x => HasValuePointer()
                                                                        && Parameter.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                                                                        && Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue));
            CreateParametersCommand = new LCommand(x => { OnCreateParametersCommand(); }, x => OnCreateParametersCommand_CanExecute());
            OpenSelectValueFieldDialogCommand = new LCommand(x => { OnOpenSelectValueFieldDialog(x as SimMultiValue); }, x => Parameter.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write) && Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue) && Parameter.Propagation != SimInfoFlow.Output);
            JumpToSelectedCommand = new LCommand(x => { OnJumpToSelectedCommand(); }, x => OnJumpToSelectedCommand_CanExecute());
            DuplicateValueFieldCommand = new LCommand(x => { OnDuplicateValueFieldCommand(); }, x => OnDuplicateValueFieldCommand_CanExecute());
            // Uses the isReadOnly given to the constructor, not a later value.
            ClearTaxonomyEntryCommand = new LCommand(x => { OnClearTaxonomyEntryCommand(); }, x => !isReadOnly && Parameter.AllowedOperations.HasFlag(SimParameterOperations.SetContent) && Parameter.NameTaxonomyEntry.HasTaxonomyEntry);
            RemoveCommand = new LCommand(x => { OnRemoveCommand(); }, x => OnRemoveCommand_CanExecute());
        }

          

        #region Commands

        private bool HasValuePointer()
        {
            return Parameter.ValueSource is SimMultiValueParameterSource;
        }

        private void OnResetCommand()
        {
            if (Parameter.ValueSource is SimMultiValueParameterSource pointer)
            {
                // Swaps in a fresh pointer to the same table, which drops any changes made to the
                // current pointer.
                Parameter.ValueSource = pointer.ValueField.CreateNewPointer() as SimParameterValueSource;
            }
        }
        private void OnRemoveCommand()
        {
            Parameter.ValueSource = null;
        }

        private bool OnRemoveCommand_CanExecute()
        {
            return Parameter.ValueSource != null
                && Parameter.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                && Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue);
        }

        private void OnCreateParametersCommand()
        {
            // The check is repeated because the command can be invoked without the UI querying
            // CanExecute first.
            if (OnCreateParametersCommand_CanExecute())
            {
                (Parameter.ValueSource as SimMultiValueParameterSource).CreateValuePointerParameters(usersManager.CurrentUser);
            }
        }
        private bool OnCreateParametersCommand_CanExecute()
        {
            return Parameter.ValueSource is SimMultiValueParameterSource
                && Parameter.HasAccess(usersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                && Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue);
        }

        private void OnOpenSelectValueFieldDialog(SimMultiValue valueField)
        {
            // Choosing the table that is already referenced keeps the current pointer and its
            // settings.
            if ((Parameter.ValueSource as SimMultiValueParameterSource)?.ValueField != valueField)
                Parameter.ValueSource = valueField.CreateNewPointer() as SimParameterValueSource;
        }

        private bool OnJumpToSelectedCommand_CanExecute()
        {
            return HasValuePointer();
        }
        private void OnJumpToSelectedCommand()
        {
            if (OnJumpToSelectedCommand_CanExecute())
            {
                // The list is focused and cleared before selecting so that only the referenced
                // table ends up selected.
                mainWindowVM.ValueFieldListVM.IsFocused = true;
                mainWindowVM.ValueFieldListVM.DeselectAll();
                mainWindowVM.ValueFieldListVM.Select((Parameter.ValueSource as SimMultiValueParameterSource).ValueField, false);
            }
        }

        private void OnDuplicateValueFieldCommand()
        {
            if (OnDuplicateValueFieldCommand_CanExecute())
            {
                Util.MultiValueUtils.DuplicateValuePointer(Parameter);
            }
        }
        private bool OnDuplicateValueFieldCommand_CanExecute()
        {
            return HasValuePointer();
        }

        private void OnClearTaxonomyEntryCommand()
        {
            if (Parameter.NameTaxonomyEntry.HasTaxonomyEntry)
            {
                // Keeps the shown name as plain text, so the parameter keeps its name but loses
                // the taxonomy link.
                Parameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(Parameter.NameTaxonomyEntry.GetDisplayName());
                // Raised by hand because this property name is not in the translation table under
                // this name.
                NotifyPropertyChanged(nameof(TaxonomyEntry));
            }
        }

        #endregion

        #region SimParameter Event Handlers

        /// <summary>
        /// Gets called when a property of <see cref="SimParameter"/> changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                NotifyPropertyChanged(propertyTranslation[e.PropertyName]);
            }

            // Every command that depends on the value source is re-queried;
            // CreateParametersCommand and OpenSelectValueFieldDialogCommand are not refreshed
            // here.
            if (e.PropertyName == nameof(SimBaseParameter.ValueSource))
            {
                ResetCommand.RaiseExecuteChanged();
                RemoveCommand.RaiseExecuteChanged();
                JumpToSelectedCommand.RaiseExecuteChanged();
                DuplicateValueFieldCommand.RaiseExecuteChanged();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Detaches only once, so a second Dispose call does not try to unsubscribe again.
            if (!IsDisposed)
            {
                Parameter.PropertyChanged -= Parameter_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
