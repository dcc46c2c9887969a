using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// The input or return parameters of a <see cref="SimCalculation"/>: an ordered dictionary from the symbol name to
    /// the bound parameter (null when the symbol is not bound yet)
    /// </summary>
    public class SimCalculationParameterCollection : IDictionary<string, SimDoubleParameter>, INotifyCollectionChanged
    {
        #region Properties

        private List<KeyValuePair<string, SimDoubleParameter>> entries = new List<KeyValuePair<string, SimDoubleParameter>>();

        /// <summary>
        /// The calculation owning the collection
        /// </summary>
        public SimCalculation Calculation { get; }

        /// <summary>
        /// Gets or sets the parameter bound to a symbol
        /// </summary>
        /// <param name="key">The symbol name</param>
        /// <returns>The bound parameter, or null</returns>
        public SimDoubleParameter this[string key]
        {
            get
            {
                int index = IndexOf(key);
                if (index < 0)
                    throw new KeyNotFoundException(string.Format("The calculation has no symbol \"{0}\"", key));
                return entries[index].Value;
            }
            set
            {
                int index = IndexOf(key);
                if (index < 0)
                {
                    Add(key, value);
                    return;
                }

                var old = entries[index];
                if (old.Value != value)
                {
                    Calculation.CheckParameter(value);
                    var newEntry = new KeyValuePair<string, SimDoubleParameter>(key, value);
                    entries[index] = newEntry;
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newEntry, old, index));
                    Calculation.OnParametersChanged();
                }
            }
        }

        /// <inheritdoc />
        public ICollection<string> Keys => entries.Select(x => x.Key).ToList();

        /// <inheritdoc />
        public ICollection<SimDoubleParameter> Values => entries.Select(x => x.Value).ToList();

        /// <inheritdoc />
        public int Count => entries.Count;

        /// <inheritdoc />
        public bool IsReadOnly => false;

        #endregion

        /// <inheritdoc />
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Initializes a new instance of the SimCalculationParameterCollection class
        /// </summary>
        /// <param name="calculation">The calculation owning the collection</param>
        public SimCalculationParameterCollection(SimCalculation calculation)
        {
            this.Calculation = calculation ?? throw new ArgumentNullException(nameof(calculation));
        }

        private int IndexOf(string key)
        {
            return entries.FindIndex(x => x.Key == key);
        }

        /// <summary>
        /// Returns a copy of the bindings (symbol to parameter) that can be changed without changing the calculation
        /// </summary>
        /// <returns>The bindings</returns>
        public Dictionary<string, SimDoubleParameter> ToDictionary()
        {
            return entries.ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Returns true when a symbol is bound to the parameter
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <returns>True when the parameter is bound</returns>
        public bool ContainsValue(SimDoubleParameter parameter)
        {
            return parameter != null && entries.Any(x => x.Value == parameter);
        }

        /// <inheritdoc />
        public void Add(string key, SimDoubleParameter value)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            if (IndexOf(key) >= 0)
                throw new ArgumentException(string.Format("The calculation already has a symbol \"{0}\"", key));
            Calculation.CheckParameter(value);

            var entry = new KeyValuePair<string, SimDoubleParameter>(key, value);
            entries.Add(entry);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, entry, entries.Count - 1));
            Calculation.OnParametersChanged();
        }

        /// <inheritdoc />
        public void Add(KeyValuePair<string, SimDoubleParameter> item)
        {
            Add(item.Key, item.Value);
        }

        /// <inheritdoc />
        public bool Remove(string key)
        {
            int index = IndexOf(key);
            if (index < 0)
                return false;

            var entry = entries[index];
            entries.RemoveAt(index);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, entry, index));
            Calculation.OnParametersChanged();
            return true;
        }

        /// <inheritdoc />
        public bool Remove(KeyValuePair<string, SimDoubleParameter> item)
        {
            return Contains(item) && Remove(item.Key);
        }

        /// <inheritdoc />
        public void Clear()
        {
            entries.Clear();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            Calculation.OnParametersChanged();
        }

        /// <inheritdoc />
        public bool ContainsKey(string key)
        {
            return IndexOf(key) >= 0;
        }

        /// <inheritdoc />
        public bool Contains(KeyValuePair<string, SimDoubleParameter> item)
        {
            return entries.Contains(item);
        }

        /// <inheritdoc />
        public bool TryGetValue(string key, out SimDoubleParameter value)
        {
            int index = IndexOf(key);
            value = index < 0 ? null : entries[index].Value;
            return index >= 0;
        }

        /// <inheritdoc />
        public void CopyTo(KeyValuePair<string, SimDoubleParameter>[] array, int arrayIndex)
        {
            entries.CopyTo(array, arrayIndex);
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<string, SimDoubleParameter>> GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
