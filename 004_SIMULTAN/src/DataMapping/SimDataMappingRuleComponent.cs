/*
 * Finds the components a rule applies to and turns each one into cell values. GetMatches picks
 * start components from the root object: the component itself, an instance's component, or the
 * components the geometry's exchange reports for a face or volume. It then walks each start's
 * subtree with DepthFirst or BreadthFirst, as TraversalStrategy says. Both walks keep a component
 * only when every filter matches, and both stop descending at MaxDepth. GetPropertyValue later
 * reads Id, Name or Slot from each match, and Clone copies the rule together with its child rules.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A rule that maps components. Started from a component it searches the component and its subcomponents,
    /// from an instance the instance's component (and its subcomponents), from a face or volume the components attached to it
    /// </summary>
    public class SimDataMappingRuleComponent : SimDataMappingRuleBase<SimDataMappingComponentMappingProperties, SimDataMappingFilterComponent>,
        ISimDataMappingComponentRuleChild, ISimDataMappingInstanceRuleChild, ISimDataMappingFaceRuleChild, ISimDataMappingVolumeRuleChild
    {
        #region Properties

        /// <summary>
        /// How the subcomponents are searched
        /// </summary>
        public SimDataMappingRuleTraversalStrategy TraversalStrategy
        {
            get { return this.traversalStrategy; }
            set { if (this.traversalStrategy != value) { this.traversalStrategy = value; NotifyPropertyChanged(nameof(TraversalStrategy)); } }
        }
        private SimDataMappingRuleTraversalStrategy traversalStrategy = SimDataMappingRuleTraversalStrategy.SubtreeDepthFirst;

        /// <summary>
        /// The child rules, executed for each matched component
        /// </summary>
        public SimDataMappingRuleChildCollection<ISimDataMappingComponentRuleChild> Rules { get; }

        /// <inheritdoc />
        private protected override IEnumerable<ISimDataMappingRuleBase> ChildRules => this.Rules;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingRuleComponent class
        /// </summary>
        /// <param name="sheetName">The sheet the rule writes to</param>
        public SimDataMappingRuleComponent(string sheetName) : base(sheetName)
        {
            // The collection is created with this rule as owner, so every child added to it gets
            // this rule as Parent, and a child that already has a parent or a root tool is
            // rejected.
            this.Rules = new SimDataMappingRuleChildCollection<ISimDataMappingComponentRuleChild>(this);
        }

        /// <summary>
        /// Creates a copy of the rule and its child rules (the mappings of the tool are not copied)
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingRuleComponent Clone()
        {
            var copy = new SimDataMappingRuleComponent(this.SheetName) { TraversalStrategy = this.TraversalStrategy };
            CopyTo(copy, x => x.Clone());
            // Children are cloned through CloneRule rather than added directly: the originals
            // already have this rule as Parent, so adding them to the copy's collection would
            // throw.
            foreach (var rule in this.Rules)
                copy.Rules.Add((ISimDataMappingComponentRuleChild)((ISimDataMappingRuleOwner)rule).CloneRule());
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
            // The method is an iterator, so nothing below runs until the result is enumerated, not
            // even the NotSupportedException for an unknown root; matches are produced lazily.
            IEnumerable<SimComponent> starts;
            switch (rootObject)
            {
                case SimComponent component:
                    starts = new SimComponent[] { component };
                    break;
                case SimComponentInstance instance:
                    starts = new SimComponent[] { instance.Component };
                    break;
                case BaseGeometry geometry:
                    // Any missing link from the geometry to its exchange yields no starts instead
                    // of throwing.
                    var exchange = geometry.ModelGeometry?.Model?.Exchange;
                    starts = exchange != null ? exchange.GetComponents(geometry) : Enumerable.Empty<SimComponent>();
                    break;
                default:
                    throw new NotSupportedException("Unsupported root object");
            }

            // Null starts, such as an instance without a component, are skipped.
            foreach (var start in starts.Where(x => x != null))
            {
                var found = this.TraversalStrategy == SimDataMappingRuleTraversalStrategy.SubtreeBreadthFirst ?
                    BreadthFirst(start) : DepthFirst(start, 0);
                foreach (var component in found)
                    yield return component;
            }
        }

        private bool IsMatch(SimComponent component)
        {
            // All over an empty filter list is true, so a rule without filters matches every
            // component.
            return this.Filter.All(x => x.Match(component));
        }

        private IEnumerable<SimComponent> DepthFirst(SimComponent component, int depth)
        {
            bool isMatch = IsMatch(component);
            if (isMatch)
                yield return component;

            // Depth counts from 0 at the start component, so MaxDepth 0 visits only the start and
            // MaxDepth 1 also its direct subcomponents. With FirstMatchUnderElement a match is
            // returned but its subcomponents are not searched, while a non-matching component is
            // still descended into.
            if (depth >= this.MaxDepth || (isMatch && this.TraversalStrategy == SimDataMappingRuleTraversalStrategy.FirstMatchUnderElement))
                yield break;

            foreach (var child in component.Components.Where(x => x.Component != null))
                foreach (var found in DepthFirst(child.Component, depth + 1))
                    yield return found;
        }

        private IEnumerable<SimComponent> BreadthFirst(SimComponent start)
        {
            // The queue carries each component with its depth, so components come out level by
            // level; the FirstMatchUnderElement cut is not applied here, since only
            // SubtreeBreadthFirst reaches this method.
            var queue = new Queue<(SimComponent component, int depth)>();
            queue.Enqueue((start, 0));
            while (queue.Count > 0)
            {
                var (component, depth) = queue.Dequeue();
                if (IsMatch(component))
                    yield return component;

                if (depth < this.MaxDepth)
                    foreach (var child in component.Components.Where(x => x.Component != null))
                        queue.Enqueue((child.Component, depth + 1));
            }
        }

        /// <inheritdoc />
        private protected override object GetPropertyValue(object match, SimDataMappingComponentMappingProperties property)
        {
            var component = (SimComponent)match;
            switch (property)
            {
                case SimDataMappingComponentMappingProperties.Id:
                    return ToCellValue(component.Id.LocalId);
                case SimDataMappingComponentMappingProperties.Name:
                    return component.Name;
                case SimDataMappingComponentMappingProperties.Slot:
                    // A component inside a parent container reports that container's slot;
                    // otherwise it falls back to the key of its first slot's target, or null when
                    // it has no slots.
                    if (component.ParentContainer != null)
                        return component.ParentContainer.Slot.ToString();
                    return component.Slots.FirstOrDefault()?.Target?.Key;
                default:
                    throw new NotSupportedException("Unsupported property");
            }
        }

        #endregion
    }
}
