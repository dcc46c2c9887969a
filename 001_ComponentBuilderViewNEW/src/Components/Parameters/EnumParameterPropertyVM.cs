/*
 * View model that shows a SimEnumParameter in the property editor. The value is edited through a
 * separate EnumParameterValuePropertyVM, and two commands are hidden from the grid.
 * SelectParentTaxonomyCommand replaces the parameter's parent taxonomy reference with a new
 * reference to the entry passed as the command parameter. UnsetValueCommand sets the value to
 * null. Model changes to the value, its source or the parent reference are all reported as a
 * change of Value, so the single value editor reloads. Dispose releases the value VM first.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Wrapper for properties editing a <see cref="SimEnumParameter"/>
    /// </summary>
    public class EnumParameterPropertyVM : BaseParameterPropertyVM
    {
        /// <summary>
        /// All three model names map to Value. Changing the parent taxonomy entry alters the
        /// choices the value editor offers, so it must refresh as well.
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        {
            {"ValueSource", nameof(Value) },
            {"Value", nameof(Value) },
            {"ParentTaxonomyEntryRef", nameof(Value) }
        };

        #region Properties

        #region Display

        /// <summary>
        /// Gets the VM for editing the <see cref="SimEnumParameter.Value"/>
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_VALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("A", "B")]
        [EditorTemplate("EnumParameterValuePropertyVM_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public EnumParameterValuePropertyVM Value { get; private set; }

        /// <summary>
        /// Browsable(false) keeps the command out of the listed properties; only its
        /// CommandConverter attribute sets how it is converted.
        /// </summary>
        [Browsable(false)]
        [CommandConverter(typeof(SelectTEConverter))]
        public LCommand SelectParentTaxonomyCommand { get; set; }

        [Browsable(false)]
        public LCommand UnsetValueCommand { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameter">The model parameter represented by this VM</param>
        /// <param name="isReadOnly">Should the VM be readonly?</param>
        public EnumParameterPropertyVM(SimEnumParameter parameter, bool isReadOnly, MainWindowVM mainWindowVM, SimUsersManager usersManager) : base(parameter, isReadOnly, mainWindowVM, usersManager)
        {
            this.Value = new EnumParameterValuePropertyVM(parameter, mainWindowVM, usersManager);

            // The argument is cast with as, so anything other than a SimTaxonomyEntry becomes null
            // and the handler ignores it.
            this.SelectParentTaxonomyCommand = new LCommand(x => this.OnSelectParentTaxonomyCommand(x as SimTaxonomyEntry),
                x => this.OnSelectParentTaxonomyCommand_CanExecute());

            this.UnsetValueCommand = new LCommand(x => this.OnUnsetValueCommand(),
                x => this.OnUnsetValueCommand_CanExecute());
        }

        /// <inheritdoc/>
        protected override void Parameter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Parameter_PropertyChanged(sender, e);
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                this.NotifyPropertyChanged(propertyTranslation[e.PropertyName]);
            }
        }

        #region Commands

        /// <summary>
        /// Sets the model value to null when the select command's can-execute check passes; that
        /// check returns true as written.
        /// </summary>
        private void OnUnsetValueCommand()
        {
            if (OnSelectParentTaxonomyCommand_CanExecute())
            {
                ((SimEnumParameter)this.Parameter).Value = null;
            }
        }
        private bool OnUnsetValueCommand_CanExecute()
        {
            return true;
        }

        private void OnSelectParentTaxonomyCommand(SimTaxonomyEntry taxonomyEntry)
        {
            // A null entry leaves the existing parent reference unchanged. A non-null entry is
            // wrapped in a new SimTaxonomyEntryReference.
            if (OnSelectParentTaxonomyCommand_CanExecute() && taxonomyEntry != null)
            {
                ((SimEnumParameter)this.Parameter).ParentTaxonomyEntryRef = new SimTaxonomyEntryReference(taxonomyEntry);
            }
        }
        private bool OnSelectParentTaxonomyCommand_CanExecute()
        {
            return true;
        }

        #endregion

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Guarded by IsDisposed so the value VM is disposed only once; the base Dispose always
            // runs.
            if (!this.IsDisposed)
            {
                this.Value.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
