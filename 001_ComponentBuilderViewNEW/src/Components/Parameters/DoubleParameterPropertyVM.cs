/*
 * View model that puts a SimDoubleParameter's value, range and unit into the property editor,
 * reading and writing each of these straight on the model parameter. The constructor builds a
 * separate DoubleParameterValuePropertyVM for the value. It also wraps each calculation that
 * references the parameter and works out which info-flow directions the parameter may take, based
 * on whether those calculations read it or return it. Change events from the model reach
 * Parameter_PropertyChanged and are renamed through a lookup table, so the editor refreshes the
 * matching property of this VM. Dispose releases the value VM before the base cleanup runs.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// Wrapper for properties editing a <see cref="SimDoubleParameter"/>
    /// </summary>
    public class DoubleParameterPropertyVM : BaseParameterPropertyVM
    {
        /// <summary>
        /// The cast is valid because the constructor only accepts a SimDoubleParameter.
        /// </summary>
        private SimDoubleParameter TypedParameter => (SimDoubleParameter)Parameter;

        /// <summary>
        /// Maps property names raised by the model parameter to the names of this VM's properties.
        /// A model change under a name missing here raises no extra notification from this class. A
        /// "ValueSource" change refreshes the whole Value editor.
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        {
            {"ValueMin", nameof(MinValue)},
            {"ValueMax", nameof(MaxValue)},
            {"Unit", nameof(Unit)},

            {"ValueSource", nameof(Value) },
        };

        #region Properties

        #region Display

        /// <summary>
        /// This value is loaded with <see cref="SimBaseNumericParameter.ValueSource"/>
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_VALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("A", "B")]
        [EditorTemplate("DoubleParameterValuePropertyVM_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public DoubleParameterValuePropertyVM Value { get; private set; }

        /// <summary>
        /// Nothing is stored here; the setter writes to the model, and the model's "ValueMin" event
        /// comes back through the translation table as a MinValue change.
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_MINVALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("C", "B")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public double MinValue
        {
            get => TypedParameter.ValueMin;
            set => TypedParameter.ValueMin = value;
        }

        [DisplayName("CM_PROP_PARAMETER_MAXVALUE")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("D", "B")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public double MaxValue
        {
            get => TypedParameter.ValueMax;
            set => TypedParameter.ValueMax = value;
        }

        [DisplayName("CM_PROP_PARAMETER_UNIT")]
        [Category("CM_PROP_PARAMETER_CATEGORY_VALUE")]
        [LogicalSortKey("B", "B")]
        [ParameterWritePermission(SimParameterOperations.EditValue)]
        public string Unit
        {
            get => TypedParameter.Unit;
            set => TypedParameter.Unit = value;
        }
        #endregion

        #region References

        /// <summary>
        /// Contains the <see cref="SimCalculation"/>s referencing this parameter
        /// </summary>
        [DisplayName("CM_PROP_PARAMETER_CALCULATIONS")]
        [Category("CM_PROP_PARAMETER_REFBY")]
        [LogicalSortKey("A", "C")]
        [IsExpanded(true, false)]
        [EditorTemplate("ReferencingCalculations_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public List<ParameterCalculationPropertyVM> ReferencingCalculations { get; private set; }

        #endregion

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameter">The model parameter represented by this VM</param>
        /// <param name="isReadOnly">Should the VM be readonly?</param>
        public DoubleParameterPropertyVM(SimDoubleParameter parameter, bool isReadOnly, MainWindowVM mainWindowVM, SimUsersManager usersManager) : base(parameter, isReadOnly, mainWindowVM, usersManager)
        {
            Value = new DoubleParameterValuePropertyVM(parameter, mainWindowVM, usersManager);

            // Calculations are read only when the parameter sits in a component that has a
            // factory. Otherwise an empty list is used, which leaves no calculation VMs and a null
            // allowedInfoFlows.
            IReadOnlyCollection<SimCalculation> referencingCalculation = null;
            if (parameter.Component != null && parameter.Component.Factory != null) referencingCalculation = parameter.ReferencingCalculations;
            else referencingCalculation = new List<SimCalculation>();
            this.ReferencingCalculations = referencingCalculation.Select(x => new ParameterCalculationPropertyVM(parameter, x, mainWindowVM.ComponentListVM)).ToList();


            // With no referencing calculation, allowedInfoFlows stays null rather than becoming an
            // empty list.
            if (referencingCalculation.Count == 0)
            {
                this.allowedInfoFlows = null;
            }
            else
            {
                // BiDirectional is always allowed. Example: a parameter used as input by one
                // calculation and returned by none gets BiDirectional, Input, CalculationIn,
                // FromExternal and FromReference, but not Output. One that is only returned gets
                // BiDirectional and Output. One that is both read and returned keeps BiDirectional
                // alone.
                this.allowedInfoFlows = new List<SimInfoFlow>() { SimInfoFlow.BiDirectional };
                if (!referencingCalculation.Any(x => x.InputParams.ContainsValue(parameter))) this.allowedInfoFlows.Add(SimInfoFlow.Output);
                if (!referencingCalculation.Any(x => x.ReturnParams.ContainsValue(parameter)))
                {
                    this.allowedInfoFlows.Add(SimInfoFlow.Input);
                    this.allowedInfoFlows.Add(SimInfoFlow.CalculationIn);
                    this.allowedInfoFlows.Add(SimInfoFlow.FromExternal);
                    this.allowedInfoFlows.Add(SimInfoFlow.FromReference);
                }
            }
        }

        /// <inheritdoc/>
        protected override void Parameter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.Parameter_PropertyChanged(sender, e);
            // The base handler runs first, then the model name is translated. For example,
            // "ValueMax" raises MaxValue.
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                this.NotifyPropertyChanged(propertyTranslation[e.PropertyName]);
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check stops a repeated Dispose from disposing the value VM a second
            // time. The base call runs in every case.
            if (!this.IsDisposed)
            {
                this.Value.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
