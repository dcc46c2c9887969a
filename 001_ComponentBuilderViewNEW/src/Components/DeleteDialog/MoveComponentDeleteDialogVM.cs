using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    /// <summary>
    /// ViewModel class representing a dialog used to show issues which might occur when a number of parameters are moved from one component to a different one.
    /// The class detects all issues automatically.
    /// </summary>
    /// <seealso cref="ComponentBuilder.ViewNEW.Components.DeleteDialog.BaseDeleteDialogVM" />
    public class MoveComponentDeleteDialogVM : BaseDeleteDialogVM
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MoveComponentDeleteDialogVM"/> class.
        /// </summary>
        /// <param name="movingObjects">The list of components that are going to be moved.</param>
        /// <param name="target">The component on which the components will be moved to.</param>
        /// <param name="servicesProvider">The services provider.</param>
        /// <param name="componentList">The ViewModel for the component list containing all other data object VMs.</param>
        public MoveComponentDeleteDialogVM(IEnumerable<SimComponent> movingObjects, SimComponent target, IServicesProvider servicesProvider,
            ComponentListVM componentList)
            : base(servicesProvider)
        {
            this.Title = SIMULTAN.Lang.CM_MOVEDIALOG_TITLE;
            this.HeaderText = string.Format(SIMULTAN.Lang.CM_MOVEDIALOG_HEADER, movingObjects.Count());

            // Flattening visits every descendant VM of the moved components, so parameters and
            // calculations nested anywhere below them are checked, not just the top level.
            var allMovingObjects = FlattenTree(movingObjects.Select(x => componentList.GetVM(x)));

            //Search for parameter in calculation problems
            foreach (var p in allMovingObjects)
            {
                if (p is ComponentListDoubleParameterVM dVM)
                {
                    // A calculation is only a problem when it lies outside the target's ancestry
                    // and is not itself moving; calculations moving along with the parameter keep
                    // their binding intact.
                    var problemCalculations = dVM.Parameter.ReferencingCalculations.Where(x => !IsValidTarget(x, target) && !allMovingObjects.Any(dc => dc is Calculations.ComponentListCalculationVM cVM && cVM.Calculation == x)).ToList();
                    // Parameters referenced by no outside calculation add no problem, so an empty
                    // Problems list lets the caller skip the dialog.
                    if (problemCalculations.Count() > 0)
                    {
                        var problem = new ParameterInCalculationProblemVM(dVM.Parameter as SimDoubleParameter, problemCalculations);
                        this.Problems.Add(problem);
                    }
                }
            }
        }
        /// <summary>
        /// A calculation stays valid if the target is its own component or lies below it; a null
        /// target always counts as invalid, so every outside reference becomes a problem.
        /// </summary>
        private bool IsValidTarget(SimCalculation calculation, SimComponent component)
        {
            if (component == null) { return false; }
            return component == calculation.Component || ComponentStructure.IsDirectOrIndirectChildOf(component, calculation.Component);
        }
    }
}
