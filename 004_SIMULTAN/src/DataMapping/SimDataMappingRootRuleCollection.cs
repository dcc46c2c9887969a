using SIMULTAN.Data.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The root rules of a <see cref="SimDataMappingTool"/> and the components mapped to each of them
    /// (the components a root rule is executed on)
    /// </summary>
    public class SimDataMappingRootRuleCollection : ObservableCollection<SimDataMappingRuleComponent>
    {
        #region Properties

        /// <summary>
        /// The tool the rules belong to
        /// </summary>
        public SimDataMappingTool Tool { get; }

        /// <summary>
        /// The components mapped to each rule (only rules with mappings are listed)
        /// </summary>
        public IEnumerable<KeyValuePair<SimDataMappingRuleComponent, IEnumerable<SimComponent>>> Mappings =>
            this.mappings.Select(x => new KeyValuePair<SimDataMappingRuleComponent, IEnumerable<SimComponent>>(x.Key, x.Value));

        private Dictionary<SimDataMappingRuleComponent, List<SimComponent>> mappings = new Dictionary<SimDataMappingRuleComponent, List<SimComponent>>();

        #endregion

        #region Events

        /// <summary>
        /// Invoked when a mapping has been added or removed
        /// </summary>
        public event EventHandler MappingChanged;

        private void NotifyMappingChanged()
        {
            this.MappingChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingRootRuleCollection class
        /// </summary>
        /// <param name="tool">The tool the rules belong to</param>
        internal SimDataMappingRootRuleCollection(SimDataMappingTool tool)
        {
            this.Tool = tool;
        }

        #region Mappings

        /// <summary>
        /// Returns the components mapped to a rule
        /// </summary>
        /// <param name="rule">The rule</param>
        /// <returns>The components (empty when none is mapped)</returns>
        public IEnumerable<SimComponent> GetMappings(SimDataMappingRuleComponent rule)
        {
            if (this.mappings.TryGetValue(rule, out var components))
                return components;
            return Enumerable.Empty<SimComponent>();
        }

        /// <summary>
        /// Maps a component to a rule (nothing happens when it is mapped already)
        /// </summary>
        /// <param name="rule">The rule, one of the rules in this collection</param>
        /// <param name="component">The component</param>
        public void AddMapping(SimDataMappingRuleComponent rule, SimComponent component)
        {
            if (rule == null)
                throw new ArgumentNullException(nameof(rule));
            if (component == null)
                throw new ArgumentNullException(nameof(component));
            if (!this.Contains(rule))
                throw new ArgumentException("The rule is not part of this tool");

            if (!this.mappings.TryGetValue(rule, out var components))
            {
                components = new List<SimComponent>();
                this.mappings.Add(rule, components);
            }
            if (!components.Contains(component))
            {
                components.Add(component);
                NotifyMappingChanged();
            }
        }

        /// <summary>
        /// Removes the mapping of a component to a rule
        /// </summary>
        /// <param name="rule">The rule</param>
        /// <param name="component">The component</param>
        public void RemoveMapping(SimDataMappingRuleComponent rule, SimComponent component)
        {
            if (this.mappings.TryGetValue(rule, out var components) && components.Remove(component))
            {
                if (components.Count == 0)
                    this.mappings.Remove(rule);
                NotifyMappingChanged();
            }
        }

        #endregion

        #region Collection Implementation

        /// <inheritdoc />
        protected override void InsertItem(int index, SimDataMappingRuleComponent item)
        {
            SetTool(item, this.Tool);
            base.InsertItem(index, item);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            Unset(this[index]);
            base.RemoveItem(index);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, SimDataMappingRuleComponent item)
        {
            Unset(this[index]);
            SetTool(item, this.Tool);
            base.SetItem(index, item);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            foreach (var item in this)
                SetTool(item, null);
            bool hadMappings = this.mappings.Count > 0;
            this.mappings.Clear();
            base.ClearItems();
            if (hadMappings)
                NotifyMappingChanged();
        }

        private void Unset(SimDataMappingRuleComponent item)
        {
            SetTool(item, null);
            if (this.mappings.Remove(item))
                NotifyMappingChanged();
        }

        private static void SetTool(SimDataMappingRuleComponent item, SimDataMappingTool tool)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            var owner = (ISimDataMappingRuleOwner)item;
            if (tool != null && (owner.Parent != null || owner.RootTool != null))
                throw new ArgumentException("The rule is already part of another rule or tool");
            owner.RootTool = tool;
        }

        #endregion
    }
}
