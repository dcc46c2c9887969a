/*
 * Edits one double-valued input slot of a calculation, identified by its name in InputParams. A
 * candidate is checked by putting it into a copied input map and running
 * CalculationAlgorithms.ValidateCalculationParameters, so the calculation stays unchanged while it
 * is being checked. The selection dialog uses the same check as its filter, so it only offers
 * parameters that pass. Assigning writes the slot, and removing the binding sets it to null.
 * Removing and selecting both require write access on the owning component for the current user.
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
    public class InputParameterPropertyVM : BaseCalculationParameterPropertyVM
    {
        public InputParameterPropertyVM(SimCalculation calculation, string parameterName, ComponentListVM componentListVM, SimUsersManager usersManager)
            : base(calculation, parameterName, calculation.InputParams[parameterName], componentListVM, usersManager)
        {
        }

        public override void AssignParameter(SimBaseParameter parameter)
        {
            // Parameters that are not doubles are ignored, and assigning the parameter that is
            // already bound causes no write.
            if (parameter is SimDoubleParameter doubleParam && Calculation.InputParams[ParameterName] != parameter)
            {
                Calculation.InputParams[ParameterName] = doubleParam;
            }
        }
        public override bool CanAssignParameter(SimBaseParameter parameter, out string message)
        {
            if (parameter is SimDoubleParameter doubleParam)
            {
                // Works on a dictionary copy, so only the candidate's slot differs from the live
                // bindings while validating.
                var inParams = Calculation.InputParams.ToDictionary();
                inParams[ParameterName] = doubleParam;
                var validation = CalculationAlgorithms.ValidateCalculationParameters(Calculation, inParams, Calculation.ReturnParams);

                // Only these three results are rejected. Any other validation result counts as
                // assignable.
                if (validation == CalculationValidationResult.ParameterNotInSubtree)
                {
                    message = SIMULTAN.Lang.CM_CALC_PARAMNOTINSUBTREE;
                    return false;
                }
                else if (validation == CalculationValidationResult.WrongInfoFlow)
                {
                    message = SIMULTAN.Lang.CM_CALC_PARAM_IN_WRONG_INFOFLOW;
                    return false;
                }
                else if (validation == CalculationValidationResult.InputSameAsOutput)
                {
                    message = SIMULTAN.Lang.CM_CALC_PARAM_IN_SAME_AS_OUTPUT;
                    return false;
                }

                message = null;
                return true;
            }
            else
            {
                // Any parameter that is not a SimDoubleParameter is rejected with the wrong-type
                // message.
                message = SIMULTAN.Lang.CM_CALC_PARAM_IN_WRONG_TYPE;
                return false;
            }
        }

        protected override void OnRemoveBindingCommand()
        {
            if (OnRemoveBindingCommand_CanExecute())
            {
                // Clears the binding, while the named slot stays in InputParams with a null value.
                Calculation.InputParams[ParameterName] = null;
            }
        }

        protected override bool OnRemoveBindingCommand_CanExecute()
        {
            // Removal is only offered when a parameter is bound and the user may write to the
            // component.
            return TargetParameter != null && Calculation.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }

        protected override void OnSelectParameterCommand()
        {
            var selectionService = ComponentListVM.ServiceProvider.GetService<IComponentSelectionService>();
            SimDoubleParameter currentValue = null;
            // currentValue stays null when the name is absent, so the dialog opens with nothing
            // preselected.
            Calculation.InputParams.TryGetValue(ParameterName, out currentValue);
            var parameter = selectionService.SelectParameter(new List<IFilter<SimBaseParameter>>()
                {
                    new PredicateFilter<SimBaseParameter>((p) =>
                    {
                        // Each candidate is run through the full validation, so the dialog lists
                        // only doubles that CanAssignParameter accepts.
                        return p is SimDoubleParameter doubleParam && CanAssignParameter(doubleParam, out _);
                    })
                }, currentValue, ComponentListVM.MainWindowVM.Window);

            // A null or non-double result leaves the current binding unchanged.
            if (parameter is SimDoubleParameter doubleParam)
            {
                AssignParameter(doubleParam);
            }
        }
        protected override bool OnSelectParameterCommand_CanExecute()
        {
            return Calculation.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);
        }
    }
}
