/*
 * Wraps a plain Dictionary and raises CollectionChanged after each successful change made through
 * the indexer setter, Add, Remove or Clear, so listeners already see the new state. Each event
 * carries KeyValuePair entries rather than bare values, and none gives a position, so the starting
 * indexes stay -1. Reads, lookups and enumeration go straight to the inner dictionary and raise
 * nothing. Setting an unknown key goes through Add, so both ways of inserting raise the same Add
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace SIMULTAN.Utils.Collections
{
    /// <summary>
    /// A dictionary that raises <see cref="CollectionChanged"/> when entries are added, replaced or removed.
    /// The items of the events are the <see cref="KeyValuePair{TKey, TValue}"/> entries
    /// </summary>
    /// <typeparam name="TKey">Type of the keys</typeparam>
    /// <typeparam name="TValue">Type of the values</typeparam>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged
    {
        /// <summary>
        /// The only storage; changing it directly would skip the events.
        /// </summary>
        private Dictionary<TKey, TValue> entries = new Dictionary<TKey, TValue>();

        /// <inheritdoc />
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #region Properties

        /// <inheritdoc />
        public TValue this[TKey key]
        {
            get { return entries[key]; }
            set
            {
                // An existing key yields a Replace event with the new pair as new item and the old
                // pair as old item, e.g. setting "a" from 1 to 2 reports (a, 2) replacing (a, 1);
                // an unknown key falls through to Add.
                if (entries.TryGetValue(key, out var oldValue))
                {
                    entries[key] = value;
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, oldValue)));
                }
                else
                    Add(key, value);
            }
        }

        /// <inheritdoc />
        public ICollection<TKey> Keys => entries.Keys;
        /// <inheritdoc />
        public ICollection<TValue> Values => entries.Values;
        /// <inheritdoc />
        public int Count => entries.Count;
        /// <inheritdoc />
        public bool IsReadOnly => false;

        #endregion

        #region Changes

        /// <inheritdoc />
        public void Add(TKey key, TValue value)
        {
            // Throws on a duplicate key before the event is raised, so a failed add notifies
            // nobody.
            entries.Add(key, value);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                new KeyValuePair<TKey, TValue>(key, value)));
        }

        /// <inheritdoc />
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        /// <inheritdoc />
        public bool Remove(TKey key)
        {
            // The value is read first so the Remove event can report the whole removed pair; an
            // unknown key returns false without an event.
            if (entries.TryGetValue(key, out var value))
            {
                entries.Remove(key);
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                    new KeyValuePair<TKey, TValue>(key, value)));
                return true;
            }
            return false;
        }

        /// <inheritdoc />
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when both key and value match; a pair with the right key but a
            // different value stays in place and false is returned.
            if (Contains(item))
                return Remove(item.Key);
            return false;
        }

        /// <inheritdoc />
        public void Clear()
        {
            entries.Clear();
            // Raised even when the dictionary was already empty; Reset carries no items, so
            // listeners cannot learn which entries went and must rebuild.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion

        #region Queries

        /// <inheritdoc />
        public bool ContainsKey(TKey key)
        {
            return entries.ContainsKey(key);
        }

        /// <inheritdoc />
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)entries).Contains(item);
        }

        /// <inheritdoc />
        public bool TryGetValue(TKey key, out TValue value)
        {
            return entries.TryGetValue(key, out value);
        }

        /// <inheritdoc />
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)entries).CopyTo(array, arrayIndex);
        }

        /// <inheritdoc />
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        #endregion
    }
}
