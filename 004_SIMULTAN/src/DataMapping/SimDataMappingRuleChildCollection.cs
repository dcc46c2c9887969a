using System;
using System.Collections.ObjectModel;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// The child rules of a rule. Adding a rule makes the owner its <see cref="ISimDataMappingRuleBase.Parent"/>
    /// </summary>
    /// <typeparam name="T">The type of the child rules</typeparam>
    public class SimDataMappingRuleChildCollection<T> : ObservableCollection<T> where T : ISimDataMappingRuleBase
    {
        private ISimDataMappingRuleBase owner;

        /// <summary>
        /// Initializes a new instance of the SimDataMappingRuleChildCollection class
        /// </summary>
        /// <param name="owner">The rule owning the collection</param>
        internal SimDataMappingRuleChildCollection(ISimDataMappingRuleBase owner)
        {
            this.owner = owner;
        }

        /// <inheritdoc />
        protected override void InsertItem(int index, T item)
        {
            SetParent(item, this.owner);
            base.InsertItem(index, item);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            SetParent(this[index], null);
            base.RemoveItem(index);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, T item)
        {
            SetParent(this[index], null);
            SetParent(item, this.owner);
            base.SetItem(index, item);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            foreach (var item in this)
                SetParent(item, null);
            base.ClearItems();
        }

        private static void SetParent(T item, ISimDataMappingRuleBase parent)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            var rule = (ISimDataMappingRuleOwner)item;
            if (parent != null && (rule.Parent != null || rule.RootTool != null))
                throw new ArgumentException("The rule is already part of another rule or tool");
            rule.Parent = parent;
        }
    }
}
