using SIMULTAN.Data.MultiValues;
using SIMULTAN.Utils.BackgroundWork;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    public partial class SimComponent
    {
        /// <summary>
        /// Executes the calculations of this component and of all its children. A calculation runs after the calculations
        /// that write its inputs (children before their parents when they do not depend on each other). Calculations that
        /// are not valid, and calculations in a dependency cycle, are skipped
        /// </summary>
        /// <param name="resultNameFormat">Names the results of a calculation (calculation, index); used for results stored
        /// as value fields</param>
        /// <param name="averageResultNameFormat">Names the averaged result of a calculation (calculation, index)</param>
        /// <param name="backgroundInfo">Reports the progress when the calculations run in the background, may be null</param>
        /// <param name="valueManager">The value fields of the project, may be null</param>
        /// <param name="synchronizationContext">Runs the writing of the results on the thread of the project data,
        /// may be null (results are written on the calling thread)</param>
        /// <returns>The calculations that were executed, in the order of execution</returns>
        public IReadOnlyList<SimCalculation> ExecuteAllCalculationChains(
            Func<SimCalculation, int, string> resultNameFormat = null,
            Func<SimCalculation, int, string> averageResultNameFormat = null,
            BackgroundAlgorithmInfo backgroundInfo = null,
            SimMultiValueCollection valueManager = null,
            ISynchronizeInvoke synchronizationContext = null)
        {
            var calculations = new List<SimCalculation>();
            CollectCalculations(this, calculations);
            var ordered = OrderCalculations(calculations);

            for (int i = 0; i < ordered.Count; i++)
            {
                if (backgroundInfo != null && backgroundInfo.CancellationPending)
                    break;

                var calculation = ordered[i];
                if (synchronizationContext != null && synchronizationContext.InvokeRequired)
                    synchronizationContext.Invoke(new Func<double>(calculation.Calculate), null);
                else
                    calculation.Calculate();

                backgroundInfo?.ReportProgress((i + 1) / (double)ordered.Count);
            }

            return ordered;
        }

        private static void CollectCalculations(SimComponent component, List<SimCalculation> calculations)
        {
            foreach (var child in component.Components)
            {
                if (child.Component != null)
                    CollectCalculations(child.Component, calculations);
            }
            calculations.AddRange(component.Calculations);
        }

        /// <summary>
        /// Orders valid calculations so that a calculation comes after every calculation that writes one of its inputs.
        /// Calculations in a cycle (and those depending on them) are left out
        /// </summary>
        private static List<SimCalculation> OrderCalculations(List<SimCalculation> calculations)
        {
            var valid = calculations.Where(x => x.State == SimCalculationValidity.Valid).ToList();
            var writers = new Dictionary<SimDoubleParameter, List<SimCalculation>>();
            foreach (var calculation in valid)
            {
                foreach (var returnParameter in calculation.ReturnParams.Select(x => x.Value).Distinct())
                {
                    if (!writers.TryGetValue(returnParameter, out var list))
                    {
                        list = new List<SimCalculation>();
                        writers.Add(returnParameter, list);
                    }
                    list.Add(calculation);
                }
            }

            var result = new List<SimCalculation>();
            var done = new HashSet<SimCalculation>();
            var remaining = new List<SimCalculation>(valid);
            bool progress = true;
            while (remaining.Count > 0 && progress)
            {
                progress = false;
                foreach (var calculation in remaining.ToList())
                {
                    var dependencies = calculation.InputParams.Select(x => x.Value)
                        .Where(x => writers.ContainsKey(x))
                        .SelectMany(x => writers[x])
                        .Where(x => x != calculation);
                    if (dependencies.All(done.Contains))
                    {
                        result.Add(calculation);
                        done.Add(calculation);
                        remaining.Remove(calculation);
                        progress = true;
                    }
                }
            }
            return result;
        }
    }
}
