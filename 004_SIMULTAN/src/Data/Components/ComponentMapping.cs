using SIMULTAN.Data.Assets;
using System;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Joins components with calculators (<see cref="CalculatorMapping"/>) and with assets
    /// </summary>
    public static class ComponentMapping
    {
        /// <summary>
        /// Creates a mapping of <paramref name="component"/> onto <paramref name="calculator"/> and adds it to the component
        /// </summary>
        /// <param name="component">The component using the calculator</param>
        /// <param name="name">The name of the mapping (unique in the component)</param>
        /// <param name="calculator">The calculator component</param>
        /// <returns>The new mapping</returns>
        public static CalculatorMapping CreateMappingTo(SimComponent component, string name, SimComponent calculator)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));
            if (calculator == null)
                throw new ArgumentNullException(nameof(calculator));
            if (component.CalculatorMappings.Any(x => x.Name == name))
                throw new ArgumentException(string.Format("A mapping named \"{0}\" already exists in the component", name));

            var mapping = new CalculatorMapping(name, calculator);
            component.CalculatorMappings.Add(mapping);
            calculator.AddMappedToBy(component);
            return mapping;
        }

        /// <summary>
        /// Removes a mapping from a component
        /// </summary>
        /// <param name="component">The component using the mapping</param>
        /// <param name="mapping">The mapping</param>
        public static void RemoveMapping(SimComponent component, CalculatorMapping mapping)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));
            if (mapping == null)
                throw new ArgumentNullException(nameof(mapping));

            if (component.CalculatorMappings.Remove(mapping))
                mapping.Calculator.RemoveMappedToBy(component);
        }

        /// <summary>
        /// Evaluates all mappings of the component that have no errors
        /// </summary>
        /// <param name="component">The component</param>
        public static void EvaluateAllMappings(SimComponent component)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));

            foreach (var mapping in component.CalculatorMappings.ToList())
            {
                if (!mapping.GetErrors(component).Any())
                    mapping.Evaluate(component);
            }
        }

        /// <summary>
        /// Adds an asset (a resource file, optionally a part of it) to a component
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="resource">The resource file</param>
        /// <param name="containedObjectId">The part of the file (e.g., a page), empty for the whole file</param>
        /// <returns>The new asset</returns>
        public static Asset AddAsset(SimComponent component, ResourceFileEntry resource, string containedObjectId)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));
            if (resource == null)
                throw new ArgumentNullException(nameof(resource));

            var existing = component.ReferencedAssets.FirstOrDefault(x => x.Resource == resource && x.ContainedObjectId == containedObjectId);
            if (existing != null)
                return existing;

            var asset = new Asset(resource, containedObjectId);
            component.ReferencedAssets.Add(asset);
            return asset;
        }
    }
}
