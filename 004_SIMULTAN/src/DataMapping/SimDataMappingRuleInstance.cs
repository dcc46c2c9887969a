using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A rule that maps instances: the instances of a component (started from a component) or the instances placed on a
    /// face or volume (started from the geometry)
    /// </summary>
    public class SimDataMappingRuleInstance : SimDataMappingRuleBase<SimDataMappingInstanceMappingProperties, SimDataMappingFilterInstance>,
        ISimDataMappingComponentRuleChild, ISimDataMappingFaceRuleChild, ISimDataMappingVolumeRuleChild
    {
        #region Properties

        /// <summary>
        /// The child rules, executed for each matched instance
        /// </summary>
        public SimDataMappingRuleChildCollection<ISimDataMappingInstanceRuleChild> Rules { get; }

        /// <inheritdoc />
        private protected override IEnumerable<ISimDataMappingRuleBase> ChildRules => this.Rules;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingRuleInstance class
        /// </summary>
        /// <param name="sheetName">The sheet the rule writes to</param>
        public SimDataMappingRuleInstance(string sheetName) : base(sheetName)
        {
            this.Rules = new SimDataMappingRuleChildCollection<ISimDataMappingInstanceRuleChild>(this);
        }

        /// <summary>
        /// Creates a copy of the rule and its child rules
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingRuleInstance Clone()
        {
            var copy = new SimDataMappingRuleInstance(this.SheetName);
            CopyTo(copy, x => x.Clone());
            foreach (var rule in this.Rules)
                copy.Rules.Add((ISimDataMappingInstanceRuleChild)((ISimDataMappingRuleOwner)rule).CloneRule());
            return copy;
        }

        /// <inheritdoc />
        internal override ISimDataMappingRuleBase CloneRule()
        {
            return Clone();
        }

        #region Execution

        /// <inheritdoc />
        private protected override IEnumerable<object> GetMatches(object rootObject, SimTraversalState state)
        {
            IEnumerable<SimComponentInstance> instances;
            switch (rootObject)
            {
                case SimComponent component:
                    instances = component.Instances;
                    break;
                case BaseGeometry geometry:
                    var exchange = geometry.ModelGeometry?.Model?.Exchange;
                    instances = exchange != null ?
                        exchange.GetPlacements(geometry).Select(x => x.Instance).Where(x => x != null).Distinct() :
                        Enumerable.Empty<SimComponentInstance>();
                    break;
                default:
                    throw new NotSupportedException("Unsupported root object");
            }

            return instances.Where(x => this.Filter.All(f => f.Match(x))).ToList();
        }

        /// <inheritdoc />
        private protected override object GetPropertyValue(object match, SimDataMappingInstanceMappingProperties property)
        {
            var instance = (SimComponentInstance)match;
            switch (property)
            {
                case SimDataMappingInstanceMappingProperties.Name:
                    return instance.Name;
                case SimDataMappingInstanceMappingProperties.ID:
                    return ToCellValue(instance.Id.LocalId);
                default:
                    throw new NotSupportedException("Unsupported property");
            }
        }

        #endregion
    }
}
