using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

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

        /// <summary>
        /// Mirrors a change of a collection of models into a collection of view models which has one view model per model
        /// at the same index: added models get a view model made by <paramref name="create"/>, the view models of removed
        /// models are removed (and disposed when they are <see cref="IDisposable"/>), a reset removes all view models
        /// </summary>
        /// <typeparam name="TModel">Type of the models</typeparam>
        /// <typeparam name="TViewModel">Type of the view models</typeparam>
        /// <param name="args">The change of the model collection</param>
        /// <param name="target">The view models</param>
        /// <param name="create">Makes the view model of a model</param>
        public static void HandleCollectionChanged<TModel, TViewModel>(this NotifyCollectionChangedEventArgs args,
            IList<TViewModel> target, Func<TModel, TViewModel> create)
        {
            void Remove(int index, int count)
            {
                for (int i = 0; i < count && index >= 0 && index < target.Count; i++)
                {
                    var item = target[index];
                    target.RemoveAt(index);
                    (item as IDisposable)?.Dispose();
                }
            }
            void Insert(int index)
            {
                if (index < 0 || index > target.Count)
                    index = target.Count;
                foreach (TModel model in args.NewItems)
                    target.Insert(index++, create(model));
            }

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    Insert(args.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    Remove(args.OldStartingIndex, args.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    Remove(args.OldStartingIndex, args.OldItems.Count);
                    Insert(args.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Move:
                    var moved = Enumerable.Range(args.OldStartingIndex, args.OldItems.Count).Where(x => x < target.Count).Select(x => target[x]).ToList();
                    foreach (var item in moved)
                        target.Remove(item);
                    int newIndex = Math.Min(args.NewStartingIndex, target.Count);
                    foreach (var item in moved)
                        target.Insert(newIndex++, item);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    Remove(0, target.Count);
                    break;
            }
        }
    }
}
