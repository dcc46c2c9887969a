/*
 * Binds one named return parameter of a calculation to a double parameter by reading and writing
 * Calculation.ReturnParams under ParameterName. CanAssignParameter is the gate: it rejects
 * non-double parameters and parameters already bound to another return parameter, then validates a
 * copy of the return map with the candidate put in. OnSelectParameterCommand uses that check as
 * the picker's filter and passes the choice to AssignParameter; removing the binding stores null
 * under the same key. Write access to the calculation's component enables both commands.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Filters;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.Calculations
{
    /// <summary>
    /// Binding row for one return parameter of a calculation; only double parameters with an output info flow can be
    /// bound, and each parameter only once.
    /// </summary>
    public class ReturnParameterPropertyVM : BaseCalculationParameterPropertyVM
    {
        /// <summary>
        /// The position of the return parameter in the calculation's return parameters
        /// </summary>
        public int Index
        {
            get { return index; }
            // The setter has no equality check, so every assignment raises both notifications;
            // ParameterDisplayName is notified as well because it contains Index.
            set
            {
                index = value;
                NotifyPropertyChanged(nameof(Index));
                NotifyPropertyChanged(nameof(ParameterDisplayName));
            }
        }
        private int index;

        /// <summary>
        /// The numbered name of the return parameter
        /// </summary>
        public override string ParameterDisplayName
        {
            get
            {
                // Without a format resource, only the bare name is shown.
                if (Lang.CM_PROP_CALCULATION_RETURN_NAME_FORMAT == null)
                    return ParameterName;
                // Index is zero-based but shown one-based: Index 0 and name "out" pass 1 and "out"
                // to the format.
                return string.Format(Lang.CM_PROP_CALCULATION_RETURN_NAME_FORMAT, Index + 1, ParameterName);
            }
        }

        /// <summary>
        /// Creates a new <see cref="ReturnParameterPropertyVM"/>
        /// </summary>
        /// <param name="calculation">The calculation</param>
        /// <param name="parameterName">The key of the return parameter</param>
        /// <param name="index">The position of the return parameter</param>
        /// <param name="componentListVM">The component list</param>
        /// <param name="usersManager">The users manager</param>
        public ReturnParameterPropertyVM(SimCalculation calculation, string parameterName, int index, ComponentListVM componentListVM, SimUsersManager usersManager)
            : base(calculation, parameterName, calculation.ReturnParams[parameterName], componentListVM, usersManager)
        {
            // Sets the field directly, so no change notifications are raised while the object is
            // being built.
            this.index = index;
        }

        /// <inheritdoc />
        public override void AssignParameter(SimBaseParameter parameter)
        {
            // Does not run CanAssignParameter itself, so callers check first; anything that is not
            // a double parameter is ignored, and selecting the parameter already bound writes
            // nothing.
            if (parameter is SimDoubleParameter doubleParam && Calculation.ReturnParams[ParameterName] != parameter)
            {
                Calculation.ReturnParams[ParameterName] = doubleParam;
            }
        }
        /// <inheritdoc />
        public override bool CanAssignParameter(SimBaseParameter parameter, out string message)
        {
            // The duplicate check runs before validation, so a parameter bound elsewhere reports
            // the duplicate message even if validation would fail too.
            if (parameter is SimDoubleParameter doubleParam)
            {
                // A parameter may be written by one return parameter only
                if (Calculation.ReturnParams.Any(x => x.Key != ParameterName && x.Value == doubleParam))
                {
                    message = SIMULTAN.Lang.CM_CALC_PARAM_OUT_DUPLICATE;
                    return false;
                }

                // Works on a copy so the calculation is not changed by a check: binding P to
                // "out1" validates the map with out1 mapped to P and all other entries as they
                // are.
                var returnParams = Calculation.ReturnParams.ToDictionary();
                returnParams[ParameterName] = doubleParam;
                // Input parameters are passed unchanged; any result other than the three checked
                // below counts as valid.
                var validation = CalculationAlgorithms.ValidateCalculationParameters(Calculation, Calculation.InputParams.ToDictionary(), returnParams);

                if (validation == CalculationValidationResult.ParameterNotInSubtree)
                {
                    message = SIMULTAN.Lang.CM_CALC_PARAMNOTINSUBTREE;
                    return false;
                }
                else if (validation == CalculationValidationResult.WrongInfoFlow)
                {
                    message = SIMULTAN.Lang.CM_CALC_PARAM_OUT_WRONG_INFOFLOW;
                    return false;
                }
                else if (validation == CalculationValidationResult.InputSameAsOutput)
                {
                    message = SIMULTAN.Lang.CM_CALC_PARAM_OUT_SAME_AS_INPUT;
                    return false;
                }

                message = null;
                return true;
            }
            else
            {
                message = SIMULTAN.Lang.CM_CALC_PARAM_IN_WRONG_TYPE;
                return false;
            }
        }

        /// <inheritdoc />
        protected override void OnRemoveBindingCommand()
        {
            if (OnRemoveBindingCommand_CanExecute())
            {
                // Clears the binding by storing null under this return parameter's key.
                Calculation.ReturnParams[ParameterName] = null;
            }
        }

        /// <inheritdoc />
        protected override bool OnRemoveBindingCommand_CanExecute()
        {
            // Removal is offered only when a parameter is bound and the current user may write the
            // calculation's component.
            return TargetParameter != null && Calculation.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }

        /// <inheritdoc />
        protected override void OnSelectParameterCommand()
        {
            var selectionService = ComponentListVM.ServiceProvider.GetService<IComponentSelectionService>();
            SimDoubleParameter currentValue = null;
            // TryGetValue leaves currentValue null when the key is not in ReturnParams.
            Calculation.ReturnParams.TryGetValue(ParameterName, out currentValue);
            var parameter = selectionService.SelectParameter(new List<IFilter<SimBaseParameter>>()
                {
                    new PredicateFilter<SimBaseParameter>((p) =>
                    {
                        // Each candidate the picker lists goes through CanAssignParameter, so only
                        // parameters that pass the duplicate and validation checks can be picked.
                        return p is SimDoubleParameter doubleParam && CanAssignParameter(doubleParam, out _);
                    })
                }, currentValue, ComponentListVM.MainWindowVM.Window);

            // Any result that is not a double parameter, including no result, leaves the binding
            // unchanged.
            if (parameter is SimDoubleParameter doubleParam)
            {
                AssignParameter(doubleParam);
            }
        }
        /// <inheritdoc />
        protected override bool OnSelectParameterCommand_CanExecute()
        {
            // Unlike removal, selecting needs only write access, so an unbound row can still be
            // bound.
            return Calculation.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }
    }
}
