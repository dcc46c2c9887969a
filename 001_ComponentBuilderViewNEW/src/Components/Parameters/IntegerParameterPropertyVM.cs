/*
 * View model that shows a SimIntegerParameter in the property editor. Minimum, maximum and unit
 * are read from and written to the typed model parameter with no local copy. The value itself is
 * edited through an IntegerParameterValuePropertyVM, which this VM creates, owns and disposes.
 * Model change events are passed to the base handler and then renamed through a lookup table, so
 * the grid refreshes the matching property. Unlike the double version, the code here does not
 * compute referencing calculations or allowed info flows.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.UI.Controls.PropertyEditor;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Wrapper for properties editing a <see cref="SimIntegerParameter"/>
    /// </summary>
    public class IntegerParameterPropertyVM : BaseParameterPropertyVM
    {
        /// <summary>
        /// Keys are model property names and values are this VM's names. "ValueSource" refreshes
        /// the whole Value editor; names not listed here raise nothing extra.
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        {
            {"ValueMin", nameof(MinValue)},
            {"ValueMax", nameof(MaxValue)},
            {"Unit", nameof(Unit)},
            {"ValueSource", nameof(Value) }
        };

        #region Properties

        /// <summary>
        /// Safe to cast because the only constructor takes a SimIntegerParameter.
        /// </summary>
        private SimIntegerParameter TypedParameter => (SimIntegerParameter)this.Parameter;

        #region Display

        /// <summary>
        /// This value is loaded with <see cref="SimBaseNumericParameter.ValueSource"/>
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_VALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("A", "B")]
        [EditorTemplate("IntegerParameterValuePropertyVM_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public IntegerParameterValuePropertyVM Value { get; private set; }

        /// <summary>
        /// An int passthrough to the model's ValueMin. A change made through the model comes back
        /// as a MinValue notification.
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_MINVALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("C", "B")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public int MinValue
        {
            get { return TypedParameter.ValueMin; }
            set { TypedParameter.ValueMin = value; }
        }

        [DisplayName("CM_PROP_PARAMETER_MAXVALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("D", "B")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public int MaxValue
        {
            get { return TypedParameter.ValueMax; }
            set { TypedParameter.ValueMax = value; }
        }

        [DisplayName("CM_PROP_PARAMETER_UNIT")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("B", "B")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public string Unit
        {
            get { return TypedParameter.Unit; }
            set { TypedParameter.Unit = value; }
        }
        #endregion
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameter">The model parameter represented by this VM</param>
        /// <param name="isReadOnly">Should the VM be readonly?</param>
        public IntegerParameterPropertyVM(SimIntegerParameter parameter, bool isReadOnly, MainWindowVM mainWindowVM, SimUsersManager usersManager) : base(parameter, isReadOnly, mainWindowVM, usersManager)
        {
            // Created once per VM and released in Dispose.
            this.Value = new IntegerParameterValuePropertyVM(parameter, mainWindowVM, usersManager);
        }

        /// <inheritdoc/>
        protected override void Parameter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Parameter_PropertyChanged(sender, e);
            // For example, a model "ValueMax" event raises MaxValue here, after the base handler
            // has seen the original name.
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                this.NotifyPropertyChanged(propertyTranslation[e.PropertyName]);
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard keeps the value VM from being disposed twice on repeated calls.
            // The base Dispose runs every time.
            if (!this.IsDisposed)
            {
                this.Value.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
