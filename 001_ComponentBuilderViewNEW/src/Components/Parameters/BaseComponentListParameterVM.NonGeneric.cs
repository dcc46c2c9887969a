/*
 * Wraps one SIMULTAN parameter as a row of the component list view model, exposing its name,
 * description, taxonomy tooltip, editability flags and error state for binding. Context-menu
 * commands are static OptimizedMenuCommand instances shared by every row, and each calls back into
 * the row it is invoked on; many other commands just forward to the owning ComponentListVM, and
 * the taxonomy commands act on all selected parameters at once. The constructor registers the row
 * in the list's parameter and taxonomy-entry lookups, Parameter_PropertyChanged keeps those
 * lookups and the bound properties current, and Dispose removes the registrations again.
 * Type-specific behaviour (value pointers, extra errors, local drop rules) is left to abstract
 * members implemented by derived view models.
 */
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using ComponentBuilder.ViewNEW.Components.Errors;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// A base view model for the different instances of <see cref="SimBaseParameter"/>
    /// </summary>
    public abstract class BaseComponentListParameterVM : BaseComponentListVM
    {
        /// <summary>
        /// Maps a changed SimBaseParameter property name to the view model properties that must be
        /// re-announced, plus whether the parent must be told its child's sort key changed. Only
        /// the taxonomy name entry sets that flag, because Name is the SortKey: a rename raises
        /// PropertyChanged for Name and then calls Parent.OnChildSortKeyChanged so the row can be
        /// re-sorted.
        /// </summary>
        private static readonly Dictionary<string, (List<string> propertiesToNotify, bool notifyParent)> propertyTranslation
            = new Dictionary<string, (List<string> propertiesToNotify, bool notifyParent)>()
            {
                { nameof(SimBaseParameter.NameTaxonomyEntry), (new List<string>() {nameof(Name)}, true) },
                { nameof(SimBaseParameter.Category), (new List<string>() { nameof(Category) }, false) },
                { nameof(SimBaseParameter.Description), (new List<string>() { nameof(Description), nameof(DescriptionFirstLine)}, false) },
                { nameof(SimBaseParameter.Propagation), (new List<string>() { nameof(Propagation), nameof(IsValueEditable) }, false) },
                { nameof(SimBaseParameter.AllowedOperations), (new List<string>() { nameof(IsValueEditable), nameof(IsNameEditable) }, false) },
            };

        /// <summary>
        /// Localized descriptions that the Description getter returns instead of the parameter's
        /// stored description; the keys are compared against the parameter's display name.
        /// </summary>
        private static readonly Dictionary<string, string> autoTranslateParameters = new Dictionary<string, string>()
        {
            { "LᴍɪNᴛᴏᴛᴀʟ", Lang.SIM_RP_LENGTH_MIN_TOTAL_DESCRIPTION },
            { "AᴍɪNᴛᴏᴛᴀʟ", Lang.SIM_RP_AREA_MIN_TOTAL_DESCRIPTION },
            { "VᴍɪNᴛᴏᴛᴀʟ", Lang.SIM_RP_VOLUME_MIN_TOTAL_DESCRIPTION },
            { "LᴍᴀXᴛᴏᴛᴀʟ", Lang.SIM_RP_LENGTH_MAX_TOTAL_DESCRIPTION },
            { "AᴍᴀXᴛᴏᴛᴀʟ", Lang.SIM_RP_AREA_MAX_TOTAL_DESCRIPTION },
            { "VᴍᴀXᴛᴏᴛᴀʟ", Lang.SIM_RP_VOLUME_MAX_TOTAL_DESCRIPTION },
            { "NRᴛᴏᴛᴀʟ", Lang.SIM_RP_COUNT_DESCRIPTION },
        };

        #region Commands

        /// <inheritdoc/>
        public ICommand DeleteCommand => ComponentListVM.DeleteCommand;

        /// <summary>
        /// Command to start renaming this <see cref="SimBaseParameter"/>
        /// </summary>
        public ICommand StartEditCommand => optimizedStartEditCommand;

        /// <summary>
        /// Static, so a single command object serves all rows; the lambdas receive the row the
        /// command is executed for and forward to that row's instance methods.
        /// </summary>
        private static OptimizedMenuCommand<BaseComponentListParameterVM> optimizedStartEditCommand = new OptimizedMenuCommand<BaseComponentListParameterVM>(
            (x) => { x.OnStartEditCommand(); },
            (x) => { return x.OnStartEditCommand_CanExecute(); });
        private void OnStartEditCommand()
        {
            // Execute re-checks the same condition as CanExecute, so invoking the command when it
            // is not allowed does nothing.
            if (OnStartEditCommand_CanExecute())
            {
                // Switching IsEditing on puts the row into rename mode; BringIntoView then scrolls
                // it into sight so the edit box can be seen.
                IsEditing = true;
                BringIntoView();
            }
        }
        private bool OnStartEditCommand_CanExecute()
        {
            // Renaming requires all of: the parameter belongs to a component, the list is not
            // read-only, the current user has write access on that component, and the parameter
            // allows the Rename operation. A parameter without a component fails the first check,
            // so the access test is never reached with a null component.
            return (Parameter.Component != null)
                && !ComponentListVM.IsReadOnlyList
                && Parameter.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write)
                && Parameter.AllowedOperations.HasFlag(SimParameterOperations.Rename);
        }

        /// <summary>
        /// Command to set taxonomy entry
        /// </summary>
        public ICommand SetTaxonomyEntryCommand => optimizedSetTaxonomyEntryCommand;

        private static OptimizedMenuCommand<BaseComponentListParameterVM> optimizedSetTaxonomyEntryCommand = new OptimizedMenuCommand<BaseComponentListParameterVM>(
            (x) => { x.OnSetTaxonomyEntryCommand(); },
            (x) => { return x.OnSetTaxonomyEntryCommand_CanExecute(); });
        private void OnSetTaxonomyEntryCommand()
        {
            if (OnSetTaxonomyEntryCommand_CanExecute())
            {
                // The selection dialog is given this row's current taxonomy entry target, or null
                // when the name is plain text.
                var service = ServiceProvider.GetService<ITaxonomyEntrySelectionService>();
                var newEntry = service.SelectTaxonomyEntry(Parameter.NameTaxonomyEntry.TaxonomyEntryReference?.Target, null);
                // A null result counts as a cancel and leaves every parameter unchanged.
                if (newEntry != null)
                {
                    // The chosen entry is applied to every selected parameter, not only to this
                    // row, and each one gets its own new SimTaxonomyEntryReference.
                    ComponentListVM.SelectedParameters.ForEach(param =>
                        {
                            param.Parameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(new SimTaxonomyEntryReference(newEntry));
                        });
                }
            }
        }
        private bool OnSetTaxonomyEntryCommand_CanExecute()
        {
            // Enabled only when every selected parameter could be renamed, so one read-only
            // parameter in the selection disables the command for all of them. With an empty
            // selection All returns true.
            return ComponentListVM.SelectedParameters.All(x => x.OnStartEditCommand_CanExecute());
        }

        /// <summary>
        /// Command to clear the taxonomy entry
        /// </summary>
        public ICommand ClearTaxonomyEntryCommand => optimizedClearTaxonomyEntryCommand;

        private static OptimizedMenuCommand<BaseComponentListParameterVM> optimizedClearTaxonomyEntryCommand = new OptimizedMenuCommand<BaseComponentListParameterVM>(
            (x) => { x.OnClearTaxonomyEntryCommand(); },
            (x) => { return x.OnClearTaxonomyEntryCommand_CanExecute(); });
        private void OnClearTaxonomyEntryCommand()
        {
            if (OnClearTaxonomyEntryCommand_CanExecute())
            {
                ComponentListVM.SelectedParameters.ForEach(param =>
                    {
                        // Replacing the entry with a plain-text SimTaxonomyEntryOrString built
                        // from the current display name drops the taxonomy link while keeping the
                        // visible name.
                        param.Parameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(param.Parameter.NameTaxonomyEntry.GetDisplayName());
                    });
            }
        }
        private bool OnClearTaxonomyEntryCommand_CanExecute()
        {
            // Each selected parameter must be renamable and must actually hold a taxonomy entry; a
            // selection that mixes linked and plain-text names disables the command.
            return ComponentListVM.SelectedParameters.All(x => x.OnStartEditCommand_CanExecute() && x.Parameter.NameTaxonomyEntry.HasTaxonomyEntry);
        }


        /// <summary>
        /// Command to reset the <see cref="SimMultiValueParameterSource"/> to the default value
        /// </summary>
        public ICommand ResetValuePointerCommand => optimizedResetValuePointerCommand;

        /// <summary>
        /// Reset, remove and select value-pointer logic depends on the concrete parameter type, so
        /// these commands delegate to abstract members. Parameter_PropertyChanged re-queries the
        /// reset and remove commands whenever ValueSource changes.
        /// </summary>
        private static OptimizedMenuCommand<BaseComponentListParameterVM> optimizedResetValuePointerCommand = new OptimizedMenuCommand<BaseComponentListParameterVM>(
            (x) => { x.OnResetCommand(); },
            (x) => { return x.OnResetCommand_CanExecute(); });
        internal abstract void OnResetCommand();
        internal abstract bool OnResetCommand_CanExecute();

        /// <summary>
        /// Command to remove the linked <see cref="ComponentValueField"/>
        /// </summary>
        public ICommand RemoveValuePointerCommand => optimizedRemoveValuePointerCommand;

        private static OptimizedMenuCommand<BaseComponentListParameterVM> optimizedRemoveValuePointerCommand = new OptimizedMenuCommand<BaseComponentListParameterVM>(
            (x) => { x.OnRemoveCommand(); },
            (x) => { return x.OnRemoveCommand_CanExecute(); });
        internal abstract void OnRemoveCommand();
        internal abstract bool OnRemoveCommand_CanExecute();

        /// <summary>
        /// Command to select a new <see cref="SimMultiValueParameterSource"/>
        /// </summary>
        public ICommand SelectValuePointerCommand => optimizedSelectValuePointerCommand;

        private static OptimizedMenuCommand<BaseComponentListParameterVM> optimizedSelectValuePointerCommand = new OptimizedMenuCommand<BaseComponentListParameterVM>(
            (x) => { x.OnSelectValuePointerCommand(); },
            (x) => { return x.OnSelectValuePointerCommand_CanExecute(); });
        internal abstract void OnSelectValuePointerCommand();
        internal abstract bool OnSelectValuePointerCommand_CanExecute();

        /// <summary>
        /// Command to duplicate the linked <see cref="ComponentValueField"/>
        /// </summary>
        public ICommand DuplicateValueFieldCommand => ComponentListVM.DuplicateValueFieldCommand;

        #region Copy/Paste/Cut

        /// <inheritdoc/>
        public ICommand StartCopyCommand => ComponentListVM.CopyCommand;

        /// <inheritdoc/>
        public ICommand StartPasteCommand => ComponentListVM.PasteCommand;

        /// <inheritdoc/>
        public ICommand StartCutCommand => ComponentListVM.CutCommand;
        #endregion

        /// <summary>
        /// Command to add a face area source
        /// </summary>
        public ICommand AddFaceAreaSourceCommand => ComponentListVM.AddFaceAreaSourceCommand;
        /// <summary>
        /// Command to add a face incline source
        /// </summary>
        public ICommand AddFaceInclineSourceCommand => ComponentListVM.AddFaceInclineSourceCommand;
        /// <summary>
        /// Command to add a face orientation source
        /// </summary>
        public ICommand AddFaceOrientationSourceCommand => ComponentListVM.AddFaceOrientationSourceCommand;
        /// <summary>
        /// Command to add a volume floor elevation source
        /// </summary>
        public ICommand AddVolumeFloorElevationSourceCommand => ComponentListVM.AddVolumeFloorElevationSourceCommand;
        /// <summary>
        /// Command to add a volume ceiling elevation source
        /// </summary>
        public ICommand AddVolumeCeilingElevationSourceCommand => ComponentListVM.AddVolumeCeilingElevationSourceCommand;
        /// <summary>
        /// Command to add a volume height source
        /// </summary>
        public ICommand AddVolumeHeightSourceCommand => ComponentListVM.AddVolumeHeightSourceCommand;
        /// <summary>
        /// Command to add a volume floor area source
        /// </summary>
        public ICommand AddVolumeFloorAreaSourceCommand => ComponentListVM.AddVolumeFloorAreaSourceCommand;
        /// <summary>
        /// Command to add a volume volume source
        /// </summary>
        public ICommand AddVolumeVolumeSourceCommand => ComponentListVM.AddVolumeVolumeSourceCommand;
        /// <summary>
        /// Command to add an edge length source
        /// </summary>
        public ICommand AddEdgeLengthSourceCommand => ComponentListVM.AddEdgeLengthSourceCommand;
        #endregion

        #region Conversion Commands
        /// <summary>
        /// Gets the command to convert to a <see cref="SimDoubleParameter"/>
        /// </summary>
        public ICommand ConvertToDoubleParameterCommand => ComponentListVM.ConvertToDoubleParameterCommand;
        /// <summary>
        /// Gets the command to convert to a <see cref="SimIntParameter"/>
        /// </summary>
        public ICommand ConvertToIntParameterCommand => ComponentListVM.ConvertToIntParameterCommand;
        /// <summary>
        /// Gets the command to convert to a <see cref="SimBoolParameter"/>
        /// </summary>
        public ICommand ConvertToBoolParameterCommand => ComponentListVM.ConvertToBoolParameterCommand;
        /// <summary>
        /// Gets the command to convert to a <see cref="SimStringParameter"/>
        /// </summary>
        public ICommand ConvertToStringParameterCommand => ComponentListVM.ConvertToStringParameterCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Parent row of this parameter; it is returned by Parent and receives the sort-key and
        /// error notifications as well as the drop fallback.
        /// </summary>
        private ComponentListComponentVM componentVM;

        /// <summary>
        /// The <see cref="SimBaseParameter"/> that this <see cref="BaseComponentListParameterVM"/> displays
        /// </summary>
        public SimBaseParameter Parameter { get; }

        /// <summary>
        /// The <see cref="SimUsersManager"/> that this view model belongs to
        /// </summary>
        protected SimUsersManager UsersManager => Parameter.Factory?.ProjectData.UsersManager;

        /// <summary>
        /// Gets the <see cref="SimParameterValueSource"/>
        /// </summary>
        public SimParameterValueSource ParameterSource => Parameter.ValueSource;

        /// <inheritdoc/>
        public override object Data => Parameter;

        /// <inheritdoc/>
        public SimCategory Category => Parameter.Category;

        /// <inheritdoc/>
        public SimInfoFlow Propagation => Parameter.Propagation;

        /// <inheritdoc/>
        public string Description
        {
            // Parameters of a component named "Cumulative" whose display name is a key of
            // autoTranslateParameters get the localized text from that table; every other
            // parameter shows its stored description.
            get
            {
                // Hack for reference count, total area etc.
                if (Parameter.Component.Name == "Cumulative" &&
                    autoTranslateParameters.TryGetValue(TaxonomyLocalizationUtils.GetDisplayName(Parameter.NameTaxonomyEntry), out var value))
                    return value;

                return Parameter.Description;
            }
        }

        /// <inheritdoc/>
        public string DescriptionFirstLine
        {
            get
            {
                // A null or empty description gives an empty string instead of being split.
                if (String.IsNullOrEmpty(this.Description))
                {
                    return String.Empty;
                }

                // The count of 2 splits only at the first Environment.NewLine, so "Heat load" +
                // NewLine + "Includes gains" + NewLine + "See notes" yields "Heat load" plus the
                // last two lines as one piece, and the first piece is returned.
                var split = this.Description.Split(new string[] { Environment.NewLine }, 2, StringSplitOptions.RemoveEmptyEntries);
                return split.First();
            }
        }

        /// <inheritdoc/>
        public bool IsReadOnly => !Parameter.Component.HasAccess(this.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);

        /// <inheritdoc/>
        public virtual bool IsValueEditable => !IsReadOnly && Parameter.AllowedOperations.HasFlag(SimParameterOperations.EditValue) && Parameter.Propagation != SimInfoFlow.FromReference;

        /// <inheritdoc/>
        public bool IsNameEditable => !IsReadOnly && Parameter.AllowedOperations.HasFlag(SimParameterOperations.Rename);

        /// <inheritdoc/>
        public bool HasTaxonomyEntry => Parameter.NameTaxonomyEntry.HasTaxonomyEntry;
        /// <inheritdoc/>
        public string TaxonomyEntryTooltip
        {
            get
            {
                // Without a taxonomy entry the tooltip is empty; the rest of the getter relies on
                // TaxonomyEntryReference.Target being set.
                if (!this.HasTaxonomyEntry) return "";

                SimTaxonomyEntry entry = Parameter.NameTaxonomyEntry.TaxonomyEntryReference.Target;
                CultureInfo culture = LocalizationProvider.Instance.UICulture;
                // Name and description are taken in the UI culture, so the tooltip follows the
                // current UI language.
                var localizedTopmostEntry = entry.Localization.Localize(culture);

                string tooltip = localizedTopmostEntry.Name;
                // The entry's own description is appended on a new line only when it is non-empty.
                if (!String.IsNullOrEmpty(localizedTopmostEntry.Description)) tooltip += "\n" + localizedTopmostEntry.Description;

                // Walks up to the root entry and wraps the text so far with each ancestor through
                // the format string, passing the ancestor's localized name as the first argument
                // and the accumulated text as the second. For an entry C under B under A, the
                // wraps are applied with B first and then A.
                while (entry.Parent != null)
                {
                    entry = entry.Parent;
                    tooltip = String.Format(Lang.CM_PARAMETER_TAXONOMY_TOOLTIP_FORMAT, entry.Localization.Localize(culture).Name, tooltip);
                }
                
                // After the loop entry is the root, and one final wrap adds the localized name of
                // the taxonomy that owns it, so C under B under A gets three wraps (B, A,
                // taxonomy) around its own text.
                tooltip = String.Format(Lang.CM_PARAMETER_TAXONOMY_TOOLTIP_FORMAT, entry.Taxonomy.Localization.Localize(culture).Name, tooltip);

                return tooltip;
            }
        }

        /// <inheritdoc/>
        public string Name
        {
            // Reading returns the display name of either a linked entry or plain text.
            get { return Parameter.NameTaxonomyEntry.GetDisplayName(); }
            // Setting Name always stores plain text, which removes any taxonomy link the parameter
            // had.
            set { Parameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(value); }
        }

        /// <summary>
        /// Taxonomy entry this row is currently registered under in TaxonomyEntryVMLookup, or null.
        /// It is kept separately because when NameTaxonomyEntry changes, the parameter already
        /// holds the new entry and the old one is still needed to remove the registration.
        /// </summary>
        internal SimTaxonomyEntry currentTaxonomyEntry;

        /// <inheritdoc/>
        public override BaseComponentListVM Parent => componentVM;

        /// <inheritdoc/>
        public override string SortKey => Name;
        #endregion

        /// <summary>
        /// Creates a new <see cref="BaseComponentListParameterVM"/>
        /// </summary>
        /// <param name="parameter">The <see cref="SimBaseParameter"/> that this vm should depict</param>
        /// <param name="componentListVM">The parent <see cref="ComponentListVM"/></param>
        /// <param name="componentVM">The parent <see cref="ComponentListComponentVM"/></param>
        /// <param name="servicesProvider"></param>
        public BaseComponentListParameterVM(SimBaseParameter parameter, ComponentListVM componentListVM, ComponentListComponentVM componentVM, IServicesProvider servicesProvider)
            : base(componentListVM, servicesProvider)
        {
            // Parameter is assigned before anything is registered because HasTaxonomyEntry and the
            // lookup keys read it.
            this.Parameter = parameter;
            this.componentVM = componentVM;

            // Registers the row so the list can find the view model for a parameter; Dispose
            // removes this registration again.
            this.ComponentListVM.ParameterVMLookup.Add(this.Parameter, this);

            if (this.HasTaxonomyEntry)
            {
                // Only linked names are registered by taxonomy entry; the stored target is what
                // later name changes and Dispose remove.
                this.currentTaxonomyEntry = parameter.NameTaxonomyEntry.TaxonomyEntryReference.Target;
                this.ComponentListVM.TaxonomyEntryVMLookup.Add(currentTaxonomyEntry, this);
            }
        }

        /// <summary>
        /// Handles the property change of <see cref="Parameter"/> and updates the <see cref="Errors"/>
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The PropertyChangedEventArgs</param>
        public virtual void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Mapped property changes are forwarded first; the checks below are separate ifs, so
            // one change such as Propagation is both forwarded and triggers the error updates.
            if (propertyTranslation.TryGetValue(e.PropertyName, out var value))
            {
                value.propertiesToNotify.ForEach(x => NotifyPropertyChanged(x));

                if (value.notifyParent)
                    Parent?.OnChildSortKeyChanged();
            }

            if (e.PropertyName == nameof(SimBaseParameter.ValueSource))
            {
                // The reset and remove commands are static and shared, so raising them makes every
                // row's menu re-query its can-execute state.
                optimizedResetValuePointerCommand.RaiseExecuteChanged();
                optimizedRemoveValuePointerCommand.RaiseExecuteChanged();

                // A new value source can change the type-specific errors, so the error list is
                // rebuilt.
                this.NotifyErrorsChanged();
            }
            if (e.PropertyName == nameof(SimBaseParameter.State))
                this.NotifyErrorsChanged();
            else if (e.PropertyName == nameof(SimBaseParameter.Propagation))
            {
                this.NotifyErrorsChanged();

                // Each entry of MappedToBy on this parameter's component is resolved to its view
                // model through the list, and that view model's errors are refreshed as well.
                this.Parameter.Component.MappedToBy.ForEach(x =>
                {
                    this.ComponentListVM.GetVM(x).NotifyErrorsChanged();
                });
            }

            if (e.PropertyName == nameof(SimBaseParameter.NameTaxonomyEntry))
            {
                this.NotifyPropertyChanged(nameof(HasTaxonomyEntry));
                this.NotifyPropertyChanged(nameof(TaxonomyEntryTooltip));
                // Both taxonomy commands depend on whether the selected parameters hold an entry,
                // so their can-execute state is re-queried.
                optimizedSetTaxonomyEntryCommand.RaiseExecuteChanged();
                optimizedClearTaxonomyEntryCommand.RaiseExecuteChanged();

                // The old registration is removed before the new one is added, so the row is never
                // listed under a stale entry: switching from entry X to entry Y removes (X, this)
                // and adds (Y, this), while switching to plain text only removes.
                if (this.currentTaxonomyEntry != null) this.ComponentListVM.TaxonomyEntryVMLookup.Remove(this.currentTaxonomyEntry, this);

                if (this.HasTaxonomyEntry)
                {
                    this.currentTaxonomyEntry = Parameter.NameTaxonomyEntry.TaxonomyEntryReference.Target;
                    this.ComponentListVM.TaxonomyEntryVMLookup.Add(currentTaxonomyEntry, this);
                }
                else
                    this.currentTaxonomyEntry = null;
            }
        }

        internal override void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only localization changes are handled, since Name is built from the entry's display
            // name.
            if (e.PropertyName == nameof(SimTaxonomyEntry.Localization))
                this.NotifyPropertyChanged(nameof(Name));
        }

        #region Utilities
        /// <inheritdoc/>
        public override void GetSelectedChildren(IList<BaseComponentListVM> resultList)
        {
            // A parameter row has no children, so it contributes only itself, and only when it is
            // selected.
            if (IsSelected)
                resultList.Add(this);
        }

        #region Delete
        /// <inheritdoc/>
        public override bool CanDelete(SimUser user)
        {
            // The parameter can be deleted when it belongs to a component on which the given user
            // has write access; its own AllowedOperations are not consulted here.
            return (Parameter.Component != null) && Parameter.Component.HasAccess(user, SimComponentAccessPrivilege.Write);
        }

        /// <inheritdoc/>
        public override void Delete(SimUser user)
        {
            if (CanDelete(user))
            {
                // Deletion removes the parameter from its component's Parameters collection.
                Parameter.Component.Parameters.Remove(Parameter);
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                // The lookups are cleaned up only on the first call, guarded by IsDisposed, while
                // base.Dispose runs on every call.
                if (this.currentTaxonomyEntry != null) this.ComponentListVM.TaxonomyEntryVMLookup.Remove(this.currentTaxonomyEntry, this);
                this.ComponentListVM.ParameterVMLookup.Remove(this.Parameter, this);
            }

            base.Dispose(disposing);
        }

        /// <inheritdoc/>
        public override IEnumerable<BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs, HashSet<object> allDeletingData)
        {
            // Deleting a parameter never reports problems, so the list is always empty.
            return new List<BaseProblemVM>();
        }
        #endregion

        #region Errors
        /// <inheritdoc/>
        protected override void OnErrorsChanged(bool notifyParent)
        {
            // Errors are rebuilt from scratch each time, so messages from a previous state cannot
            // remain.
            this.Errors.Clear();

            // Derived classes add their own errors first and report which severities they added;
            // those flags are then combined with the reference-state checks below.
            var (hasError, hasWarning) = AddTypeSpecificErrors();

            // When the parameter hides a reference, the warning is added only if a referenced
            // component really holds a matching parameter.
            if (Parameter.State.HasFlag(SimParameterState.HidesReference))
            {
                // A referenced parameter matches by its taxonomy entry reference compared with ==
                // when this parameter is linked, otherwise by equal plain-text name; null targets
                // are skipped, and the first matching component is the one named in the warning.
                var hidden = Parameter.Component.ReferencedComponents.Select(x => x.Target).FirstOrDefault(
                    x => x != null && x.Parameters.Any(p =>
                        (Parameter.NameTaxonomyEntry.HasTaxonomyEntry) ? p.NameTaxonomyEntry.TaxonomyEntryReference == Parameter.NameTaxonomyEntry.TaxonomyEntryReference
                                                                       : p.NameTaxonomyEntry.Text == Parameter.NameTaxonomyEntry.Text));
                if (hidden != null)
                {
                    hasWarning = true;
                    Errors.Add(new ComponentListErrorVM(ListItemErrorState.Warning, string.Format(Lang.CM_STATE_PARAM_HIDESREFERENCE, hidden.Name), this, ComponentListVM));
                }
            }
            else if (Parameter.State.HasFlag(SimParameterState.ReferenceNotFound))
            {
                // Because of the else, HidesReference takes precedence: a parameter flagged with
                // both states only gets the warning check and never this error.
                hasError = true;
                Errors.Add(new ComponentListErrorVM(ListItemErrorState.Error, Lang.CM_STATE_PARAM_REFNOTFOUND, this, ComponentListVM));
            }

            // The most severe flag wins, so any error gives Error even if warnings exist, and
            // (hasError false, hasWarning true) gives Warning.
            if (hasError)
                ErrorState = ListItemErrorState.Error;
            else if (hasWarning)
                ErrorState = ListItemErrorState.Warning;
            else
                ErrorState = ListItemErrorState.None;

            // When notifyParent is set, the parent row rebuilds its errors too, so its state can
            // reflect this row's new ErrorState.
            if(notifyParent)
                Parent.NotifyErrorsChanged();
        }

        /// <summary>
        /// Adds errors otherwise can not be instantiated in <see cref="BaseComponentListParameterVM"/>
        /// </summary>
        /// <returns>
        /// True if an error was added
        /// True if a warning was added
        /// </returns>
        protected abstract (bool hasError, bool hasWarning) AddTypeSpecificErrors();
        #endregion

        /// <inheritdoc/>
        public override void OnParentAccessChanged()
        {
            // Read-only and editability flags derive from the component's access rights, so they
            // are re-announced when the parent's access changes.
            base.OnParentAccessChanged();

            NotifyPropertyChanged(nameof(IsReadOnly));
            NotifyPropertyChanged(nameof(IsNameEditable));
            NotifyPropertyChanged(nameof(IsValueEditable));
        }
        #endregion

        #region DragDrop

        /// <inheritdoc/>
        public override (object vm, DragDropEffects validModes, string location) AcceptsDrop(IDataObject data)
        {
            // The local rules decide first; if the parameter rejects the data, the request goes to
            // the parent row and its answer is returned unchanged.
            var (vm, effect, hint, accepts) = AcceptsDropLocal(data);

            if (accepts) return (vm, effect, hint);
            else return Parent.AcceptsDrop(data);
        }

        /// <summary>
        /// Type specific accept drop logic
        /// </summary>
        /// <param name="data">The object to accept</param>
        /// <returns>Tuple indicating if the object can be dropped and what its effects are</returns>
        protected abstract (BaseComponentListVM targetVM, DragDropEffects allowedEffects, string hintText, bool accepts) AcceptsDropLocal(IDataObject data);

        /// <inheritdoc/>
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
            // Drop acts only if the local check accepts; data that only the parent accepts is not
            // handled by this method.
            var point = AcceptsDropLocal(data);
            if (point.accepts)
            {
                // Only a list of SimMultiValue is handled, and from a non-empty list only the
                // first value is used.
                if (data.GetDataPresent(typeof(List<SimMultiValue>)))
                {
                    var values = data.GetData(typeof(List<SimMultiValue>)) as List<SimMultiValue>;
                    if (values != null && values.Count > 0)
                    {
                        if (Parameter.ValueSource != null)
                        {
                            // An existing source is replaced only when it is a multi-value source
                            // pointing at a different field; a pointer into the same field is
                            // kept, and a value source of any other type is left unchanged.
                            if (Parameter.ValueSource is SimMultiValueParameterSource source && source.ValueField != values.First())
                            {
                                Parameter.ValueSource = values.First().CreateNewPointer();
                            }
                        }
                        else
                            Parameter.ValueSource = values.First().CreateNewPointer();
                    }
                }
            }
        }
        #endregion
    }
}
