/*
 * Wraps a calculation that uses a given double parameter, so it can be shown in a list next to
 * that parameter. The display text says whether the parameter is one of the calculation's outputs
 * or one of its inputs and gives the key it is stored under. The go-to command asks the component
 * list for the chain of view-models leading to the calculation, then expands that chain and
 * selects and scrolls to its end.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    /// <summary>
    /// A View-Model representing calculations that are connected to the viewed parameter
    /// </summary>
    public class ParameterCalculationPropertyVM
    {
        /// <summary>
        /// The calculation being listed; Name and ParameterText read from it.
        /// </summary>
        private SimCalculation calculation;
        /// <summary>
        /// The parameter whose role in the calculation is described by ParameterText.
        /// </summary>
        private SimDoubleParameter parameter;
        /// <summary>
        /// Used to find and select the calculation's view-model when navigating.
        /// </summary>
        private ComponentListVM componentListVM;

        #region Commands

        public ICommand GoToCommand { get; private set; }

        #endregion

        #region Properties
        /// <summary>
        /// Gets the calculation this VM is pointing to
        /// </summary>
        public SimCalculation Calculation => calculation;
        public string Name => calculation.Name;

        public string ParameterText
        {
            get
            {
                // Return parameters are searched before input parameters, so a parameter found in
                // both is labelled as output.
                if (calculation.ReturnParams.TryFirstOrDefault(x => x.Value == parameter, out var result))
                { return string.Format(Lang.CM_PARAM_CALC_FORMAT, result.Key, Lang.CM_PARAM_CALC_FORMAT_OUTPUT); }

                if (calculation.InputParams.TryFirstOrDefault(x => x.Value == parameter, out result))
                { return string.Format(Lang.CM_PARAM_CALC_FORMAT, result.Key, Lang.CM_PARAM_CALC_FORMAT_INPUT); }

                // Null when the parameter is neither an input nor a return parameter of the
                // calculation.
                return null;
            }
        }

        #endregion

        public ParameterCalculationPropertyVM(SimDoubleParameter parameter, SimCalculation calculation, ComponentListVM componentListVM)
        {
            this.parameter = parameter;
            this.calculation = calculation;
            this.componentListVM = componentListVM;
            GoToCommand = new LCommand(x => OnGoToCommand());
        }

        #region Commands

        private void OnGoToCommand()
        {
            List<BaseComponentListVM> vmHierarchy = componentListVM.GetVMHierarchy(this.calculation);
            // A null hierarchy means there is no view-model to go to, so the current selection is
            // left unchanged.
            if (vmHierarchy != null)
            {
                // Clearing the selection first means the target ends up as the only selected item.
                componentListVM.DeselectAll();

                // Expands every level except the last; the last entry is selected and scrolled
                // into view.
                for (int i = 0; i < vmHierarchy.Count - 1; i++) { vmHierarchy[i].IsExpanded = true; }
                vmHierarchy.Last().IsSelected = true;
                vmHierarchy.Last().BringIntoView();
            }
        }

        #endregion
    }
}
