using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SIMULTAN.Utils
{
    /// <summary>
    /// Extension methods for collections
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Calls an action for every item
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="source">The items</param>
        /// <param name="action">The action</param>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>
        /// Adds all items to a collection
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="collection">The collection</param>
        /// <param name="items">The items to add</param>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        /// <summary>
        /// Removes all items that match a predicate
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="list">The list</param>
        /// <param name="predicate">Returns True for the items to remove</param>
        /// <param name="onRemoved">Called for every removed item after it has been removed (may be null)</param>
        /// <returns>The number of removed items</returns>
        public static int RemoveWhere<T>(this IList<T> list, Func<T, bool> predicate, Action<T> onRemoved = null)
        {
            int count = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                var item = list[i];
                if (predicate(item))
                {
                    list.RemoveAt(i);
                    onRemoved?.Invoke(item);
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Removes the first item that matches a predicate
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="list">The list</param>
        /// <param name="predicate">Returns True for the item to remove</param>
        /// <returns>True when an item has been removed</returns>
        public static bool RemoveFirst<T>(this IList<T> list, Func<T, bool> predicate)
        {
            return RemoveFirst(list, predicate, out _);
        }

        /// <summary>
        /// Removes the first item that matches a predicate
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="list">The list</param>
        /// <param name="predicate">Returns True for the item to remove</param>
        /// <param name="removedItem">The removed item, or default when nothing was removed</param>
        /// <returns>True when an item has been removed</returns>
        public static bool RemoveFirst<T>(this IList<T> list, Func<T, bool> predicate, out T removedItem)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    removedItem = list[i];
                    list.RemoveAt(i);
                    return true;
                }
            }
            removedItem = default(T);
            return false;
        }

        /// <summary>
        /// Searches the first item that matches a predicate
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="source">The items</param>
        /// <param name="predicate">Returns True for the searched item</param>
        /// <param name="result">The found item, or default when no item matches</param>
        /// <returns>True when an item matches</returns>
        public static bool TryFirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate, out T result)
        {
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    result = item;
                    return true;
                }
            }
            result = default(T);
            return false;
        }

        /// <summary>
        /// Copies the items into a new <see cref="ObservableCollection{T}"/>
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="source">The items</param>
        /// <returns>The new collection</returns>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}
