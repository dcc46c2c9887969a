/*
 * Builds the confirmation dialog model shown before converting parameters. It sets the title, and
 * fills the header with the number of selected parameters. It then records a problem for every
 * selected double parameter that calculations still reference, so the dialog can list those
 * calculations.
 */
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using SIMULTAN.Data.Components;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    public class ConvertParameterDeleteDialogVM : BaseDeleteDialogVM
    {
        public ConvertParameterDeleteDialogVM(IEnumerable<SimBaseParameter> convertParameters, IServicesProvider servicesProvider, ComponentListVM componentList) : base(servicesProvider)
        {
            this.Title = SIMULTAN.Lang.CM_CONVERTDIALOG_TITLE;
            this.HeaderText = string.Format(SIMULTAN.Lang.CM_MOVEDIALOG_HEADER, convertParameters.Count());

            //Add a problem, if a user wants to convert a parameter that is used in a calculation
            foreach (var param in convertParameters)
            {
                // Non-double parameters and doubles that no calculation references add no problem.
                if (param is SimDoubleParameter dbl && dbl.ReferencingCalculations.Any())
                {
                    var prob = new ParameterInCalculationProblemVM(dbl, dbl.ReferencingCalculations.ToList());
                    this.Problems.Add(prob);
                }
            }
        }
    }
}
