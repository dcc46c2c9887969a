using System.Collections.Generic;

namespace SIMULTAN.Utils.Collections
{
    /// <summary>
    /// A dictionary that stores several values per key
    /// </summary>
    /// <typeparam name="TKey">Type of the keys</typeparam>
    /// <typeparam name="TValue">Type of the values</typeparam>
    public class MultiDictionary<TKey, TValue>
    {
        private Dictionary<TKey, List<TValue>> entries = new Dictionary<TKey, List<TValue>>();

        /// <summary>
        /// Adds a value to a key
        /// </summary>
        /// <param name="key">The key</param>
        /// <param name="value">The value</param>
        public void Add(TKey key, TValue value)
        {
            if (!entries.TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                entries.Add(key, values);
            }
            values.Add(value);
        }

        /// <summary>
        /// Removes one value from a key. The key is removed when it has no values left
        /// </summary>
        /// <param name="key">The key</param>
        /// <param name="value">The value</param>
        /// <returns>True when the value has been removed</returns>
        public bool Remove(TKey key, TValue value)
        {
            if (entries.TryGetValue(key, out var values) && values.Remove(value))
            {
                if (values.Count == 0)
                    entries.Remove(key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the values of a key
        /// </summary>
        /// <param name="key">The key</param>
        /// <param name="values">The values of the key, or null when the key has no values</param>
        /// <returns>True when the key has values</returns>
        public bool TryGetValues(TKey key, out IEnumerable<TValue> values)
        {
            if (entries.TryGetValue(key, out var list))
            {
                values = list;
                return true;
            }
            values = null;
            return false;
        }
    }
}
