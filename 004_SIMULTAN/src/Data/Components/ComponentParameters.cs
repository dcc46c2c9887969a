using SIMULTAN.Data.MultiValues;
using System;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Operations on the parameters of component trees
    /// </summary>
    public static class ComponentParameters
    {
        /// <summary>
        /// Aggregates the values of the children into the component: every parameter that allows
        /// <see cref="SimParameterOperations.AggregateSum"/> gets the sum of the parameters with the same name in the child
        /// components. Children are aggregated first, so the sums run through the whole tree
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="valueManager">The value fields of the project (values taken from value fields are read through the
        /// parameters' value sources)</param>
        public static void PerformAggregation(SimComponent component, SimMultiValueCollection valueManager)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));

            var children = component.Components.Where(x => x.Component != null).Select(x => x.Component).ToList();
            foreach (var child in children)
                PerformAggregation(child, valueManager);

            foreach (var parameter in component.Parameters.Where(x => x.AllowedOperations.HasFlag(SimParameterOperations.AggregateSum)))
            {
                var sources = children
                    .Select(c => c.Parameters.FirstOrDefault(p => p.NameTaxonomyEntry.Equals(parameter.NameTaxonomyEntry)))
                    .Where(p => p is SimDoubleParameter || p is SimIntegerParameter)
                    .ToList();

                if (sources.Count > 0)
                    parameter.ConvertValueFrom(sources.Sum(p => SimDoubleParameter.ConvertFromValue(p.Value)));
            }
        }
    }
}
