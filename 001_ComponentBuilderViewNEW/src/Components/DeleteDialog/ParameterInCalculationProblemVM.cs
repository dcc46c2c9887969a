using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    /// <summary>
    /// Represents a single calculation which references a parameter to be deleted
    /// </summary>
    public class ParameterInCalculationProblemCalculationVM : ViewModelBase
    {
        private SimComponent containingComponent;
        private SimDoubleParameter parameter;
        private ParameterInCalculationDeleteAction action;

        /// <summary>
        /// Indicates whether the parameter can be removed from the calculation
        /// </summary>
        public bool CanRemove { get; private set; }

        /// <summary>
        /// Indicates whether the parameter can be replaced by the value in the calculation
        /// </summary>
        public bool CanReplace { get; private set; }

        /// <summary>
        /// The calculation causing this problem
        /// </summary>
        public SimCalculation Calculation { get; private set; }

        /// <summary>
        /// The name of the calculation
        /// </summary>
        public string Name { get { return Calculation.Name; } }

        /// <summary>
        /// The component containing the calculation
        /// </summary>
        public SimComponent ContainingComponent { get { return this.containingComponent; } }

        /// <summary>
        /// The expression string of the calculation
        /// </summary>
        public string Expression { get { return this.Calculation.Expression; } }

        /// <summary>
        /// A description of the components affected by the problem
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// The action on the calculation causing the problem to be resolved
        /// </summary>
        public ParameterInCalculationDeleteAction Action
        {
            get { return action; }
            set
            {
                var newAction = value;
                // Downgrades run in order Remove, then ReplaceWithValue, then Unbind, so a Remove
                // that is not allowed can fall through both checks and end as Unbind.
                if (newAction == ParameterInCalculationDeleteAction.Remove && !this.CanRemove) { newAction = ParameterInCalculationDeleteAction.ReplaceWithValue; }
                if ((newAction == ParameterInCalculationDeleteAction.ReplaceWithValue) && !this.CanReplace) { newAction = ParameterInCalculationDeleteAction.Unbind; }

                action = newAction;
                // All three radio flags are raised because changing the action flips two of them
                // at once.
                NotifyPropertyChanged(nameof(IsReplaceAction));
                NotifyPropertyChanged(nameof(IsRemoveAction));
                NotifyPropertyChanged(nameof(IsUnbindAction));
            }
        }

        /// <summary>
        /// Controls whether the action <see cref="ParameterInCalculationDeleteAction.ReplaceWithValue"/> is active. Controls <see cref="Action"/> instead.
        /// </summary>
        public bool IsReplaceAction
        {
            get { return this.Action == ParameterInCalculationDeleteAction.ReplaceWithValue; }
            set { if (value) { this.Action = ParameterInCalculationDeleteAction.ReplaceWithValue; } }
        }

        /// <summary>
        /// Controls whether the action <see cref="ParameterInCalculationDeleteAction.Remove"/> is active. Controls <see cref="Action"/> instead.
        /// </summary>
        public bool IsRemoveAction
        {
            get { return this.Action == ParameterInCalculationDeleteAction.Remove; }
            set { if (value) { this.Action = ParameterInCalculationDeleteAction.Remove; } }
        }

        /// <summary>
        /// Controls whether the action <see cref="ParameterInCalculationDeleteAction.Unbind"/> is active. Controls <see cref="Action"/> instead.
        /// </summary>
        public bool IsUnbindAction
        {
            get { return this.Action == ParameterInCalculationDeleteAction.Unbind; }
            set { if (value) { this.Action = ParameterInCalculationDeleteAction.Unbind; } }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterInCalculationProblemCalculationVM"/> class.
        /// </summary>
        /// <param name="calculation">The calculation causing the problem.</param>
        /// <param name="containingComponent">The component containing the component.</param>
        /// <param name="parameter">The parameter causing the problem.</param>
        public ParameterInCalculationProblemCalculationVM(SimCalculation calculation, SimComponent containingComponent, SimDoubleParameter parameter)
        {
            this.Calculation = calculation;
            this.containingComponent = containingComponent;
            this.parameter = parameter;

            // Input binding is checked first; if the parameter is bound both as input and as
            // return, only the input case is reported and handled.
            if (calculation.InputParams.ContainsValue(parameter))
            {
                // Only the first matching key is shown in the text, even if the parameter is bound
                // to several input names.
                var valueName = calculation.InputParams.First(x => x.Value == parameter).Key;
                this.Text = string.Format(SIMULTAN.Lang.CM_DELETEDIALOG_CALCPROBLEM_TEXT_FORMAT, 
                    SIMULTAN.Lang.CM_DELETEDIALOG_CALCPROBLEM_TYPE_INPUT, valueName);

                // An input can be frozen to the parameter's current value, but removing an input
                // slot is not offered.
                this.CanReplace = true;
                this.CanRemove = false;
            }
            else if (calculation.ReturnParams.ContainsValue(parameter))
            {
                var valueName = calculation.ReturnParams.First(x => x.Value == parameter).Key;
                this.Text = string.Format(SIMULTAN.Lang.CM_DELETEDIALOG_CALCPROBLEM_TEXT_FORMAT, 
                    SIMULTAN.Lang.CM_DELETEDIALOG_CALCPROBLEM_TYPE_RETURN, valueName);

                this.CanReplace = false;
                // Removing a return binding edits the calculation's component, so it needs write
                // access there for the current user.
                this.CanRemove = containingComponent.HasAccess(containingComponent.Factory.ProjectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.ReadWrite);
            }

            // The Action setter is used here so the property-change events fire; the Unbind branch
            // writes the field directly and raises none.
            if (this.CanReplace) { this.Action = ParameterInCalculationDeleteAction.ReplaceWithValue; }
            else { this.action = ParameterInCalculationDeleteAction.Unbind; }
        }

        /// <summary>
        /// Solves the calculation specific problem using the supplied <see cref="ParameterInCalculationProblemCalculationVM.Action"/>
        /// </summary>
        public void Solve()
        {
            switch (this.action)
            {
                case ParameterInCalculationDeleteAction.Remove:
                    // ToList copies the entries first because ReturnParams is modified inside the
                    // loop.
                    foreach (var valueEntry in this.Calculation.ReturnParams.ToList())
                    {
                        if (valueEntry.Value == this.parameter)
                        {
                            this.Calculation.ReturnParams.Remove(valueEntry.Key);
                        }
                    }
                    break;
                case ParameterInCalculationDeleteAction.ReplaceWithValue:
                    // Every input name bound to the parameter is replaced, unlike Unbind, which
                    // clears only the first match.
                    foreach (var valueEntry in this.Calculation.InputParams.Where(x => x.Value == this.parameter).ToList())
                    {
                        CalculationAlgorithms.ReplaceParameter(this.Calculation, valueEntry.Key, this.parameter.Value);
                    }
                    break;
                case ParameterInCalculationDeleteAction.Unbind:
                    // Return bindings are checked before inputs, the same order as the
                    // constructor, but only one binding is cleared per call.
                    if (this.Calculation.ReturnParams.ContainsValue(this.parameter))
                    {
                        var entry = this.Calculation.ReturnParams.FirstOrDefault(x => x.Value == this.parameter);
                        // Unbind keeps the key and sets its value to null, so the name stays in
                        // the calculation without a parameter.
                        this.Calculation.ReturnParams[entry.Key] = null;
                    }
                    else if (this.Calculation.InputParams.ContainsValue(this.parameter))
                    {
                        var entry = this.Calculation.InputParams.FirstOrDefault(x => x.Value == this.parameter);
                        this.Calculation.InputParams[entry.Key] = null;
                    }
                    break;
                default:
                    // Any enum value added later must get a case here, or Solve throws.
                    throw new NotImplementedException("Unknown action");
            }
        }
    }

    /// <summary>
    /// This class represents a problem in which the selected components are referenced in calculations not selected
    /// </summary>
    /// <seealso cref="ComponentBuilder.ViewNEW.Components.DeleteDialog.BaseProblemVM" />
    public class ParameterInCalculationProblemVM : BaseProblemVM
    {
        private SimDoubleParameter parameter;
        private ParameterInCalculationDeleteAction action;

        /// <summary>
        /// Indicates whether any calculation can have their parameter removed due to the current action
        /// </summary>
        public bool CanAnyRemove { get { return this.Calculations.Any(x => x.CanRemove); } }

        /// <summary>
        /// Indicates whether any calculation can have their parameter replaced by its value
        /// </summary>
        public bool CanAnyReplace { get { return this.Calculations.Any(x => x.CanReplace); } }

        /// <summary>
        /// The action ot be performed on the calculations
        /// </summary>
        public ParameterInCalculationDeleteAction Action
        {
            get { return this.action; }
            set
            {
                // The group action is pushed to every calculation, and each one may downgrade it
                // on its own, so the group value can differ from what individual rows hold.
                this.action = value;
                NotifyPropertyChanged(nameof(IsReplaceAction));
                NotifyPropertyChanged(nameof(IsRemoveAction));
                NotifyPropertyChanged(nameof(IsUnbindAction));
                this.Calculations.ForEach(x => x.Action = value);
            }
        }

        /// <summary>
        /// Controls whether the action <see cref="ParameterInCalculationDeleteAction.ReplaceWithValue"/> is active. Controls <see cref="Action"/> instead.
        /// </summary>
        public bool IsReplaceAction
        {
            get { return this.Action == ParameterInCalculationDeleteAction.ReplaceWithValue; }
            set { if (value) { this.Action = ParameterInCalculationDeleteAction.ReplaceWithValue; } }
        }

        /// <summary>
        /// Controls whether the action <see cref="ParameterInCalculationDeleteAction.Remove"/> is active. Controls <see cref="Action"/> instead.
        /// </summary>
        public bool IsRemoveAction
        {
            get { return this.Action == ParameterInCalculationDeleteAction.Remove; }
            set { if (value) { this.Action = ParameterInCalculationDeleteAction.Remove; } }
        }

        /// <summary>
        /// Controls whether the action <see cref="ParameterInCalculationDeleteAction.Unbind"/> is active. Controls <see cref="Action"/> instead.
        /// </summary>
        public bool IsUnbindAction
        {
            get { return this.Action == ParameterInCalculationDeleteAction.Unbind; }
            set { if (value) { this.Action = ParameterInCalculationDeleteAction.Unbind; } }
        }

        /// <summary>
        /// The text to be displayed to the user explaining the problem
        /// </summary>
        public string HeaderText
        {
            get { return string.Format(SIMULTAN.Lang.CM_DELETEDIALOG_PARAMINEQ_HEADER, XamlUtils.ReplaceSpecialCharacters(TaxonomyLocalizationUtils.GetDisplayName(parameter.NameTaxonomyEntry)), this.Calculations.Count()); }
        }

        /// <summary>
        /// The data object referenced in the calculations
        /// </summary>
        public SimDoubleParameter Parameter { get { return this.parameter; } }

        /// <summary>
        /// The VMs representing the calculations causing the problem
        /// </summary>
        public List<ParameterInCalculationProblemCalculationVM> Calculations { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterInCalculationProblemVM"/> class.
        /// </summary>
        /// <param name="parameter">The parameter causing the problem.</param>
        /// <param name="calculations">The calculations affecting the problem.</param>
        public ParameterInCalculationProblemVM(SimDoubleParameter parameter, List<SimCalculation> calculations)
        {
            this.parameter = parameter;
            // Each calculation is shown under its own component, which is always a component
            // outside the move target.
            this.Calculations = calculations.Select(x => new ParameterInCalculationProblemCalculationVM(x, x.Component, parameter)).ToList();

            // The group default matches the rows: ReplaceWithValue if any row allows it, otherwise
            // Unbind.
            if (this.CanAnyReplace) { this.action = ParameterInCalculationDeleteAction.ReplaceWithValue; }
            else { this.action = ParameterInCalculationDeleteAction.Unbind; }
        }

        /// <summary>
        /// Solves all parameter problems in calculations
        /// </summary>
        public override void Solve()
        {
            // Each row applies its own, possibly downgraded, action.
            this.Calculations.ForEach(x => x.Solve());
        }
    }
}
