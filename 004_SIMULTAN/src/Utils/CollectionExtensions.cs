using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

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
        /// Returns all items but the last <paramref name="count"/> ones
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="source">The items</param>
        /// <param name="count">The number of items to leave out at the end</param>
        /// <returns>The items without the last ones</returns>
        public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> source, int count)
        {
            var buffer = new Queue<T>();
            foreach (var item in source)
            {
                buffer.Enqueue(item);
                if (buffer.Count > count)
                    yield return buffer.Dequeue();
            }
        }

        /// <summary>
        /// Finds the item with the smallest key
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <typeparam name="TKey">Type of the key</typeparam>
        /// <param name="source">The items</param>
        /// <param name="keySelector">Returns the key of an item</param>
        /// <returns>The first item with the smallest key, its key and its index. Index -1 when there are no items</returns>
        public static (T, TKey, int) ArgMin<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) where TKey : IComparable<TKey>
        {
            (T, TKey, int) result = (default(T), default(TKey), -1);
            int index = 0;
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (result.Item3 == -1 || key.CompareTo(result.Item2) < 0)
                    result = (item, key, index);
                index++;
            }
            return result;
        }

        /// <summary>
        /// Applies a change of a model collection to a list of view models that mirrors it item by item (same order).
        /// New models get a view model created by <paramref name="createViewModel"/>; a reset empties the list
        /// </summary>
        /// <typeparam name="TModel">Type of the models</typeparam>
        /// <typeparam name="TViewModel">Type of the view models</typeparam>
        /// <param name="args">The change of the model collection</param>
        /// <param name="viewModels">The view models</param>
        /// <param name="createViewModel">Creates the view model for a model</param>
        public static void HandleCollectionChanged<TModel, TViewModel>(this NotifyCollectionChangedEventArgs args,
            IList<TViewModel> viewModels, Func<TModel, TViewModel> createViewModel)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    InsertViewModels(viewModels, args.NewStartingIndex, args.NewItems, createViewModel);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveViewModels(viewModels, args.OldStartingIndex, args.OldItems.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    RemoveViewModels(viewModels, args.OldStartingIndex, args.OldItems.Count);
                    InsertViewModels(viewModels, args.NewStartingIndex, args.NewItems, createViewModel);
                    break;
                case NotifyCollectionChangedAction.Move:
                    for (int i = 0; i < args.OldItems.Count; i++)
                    {
                        var viewModel = viewModels[args.OldStartingIndex];
                        viewModels.RemoveAt(args.OldStartingIndex);
                        viewModels.Insert(args.NewStartingIndex + i, viewModel);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    viewModels.Clear();
                    break;
            }
        }

        /// <summary>
        /// Applies a change of a model collection to this list of view models,
        /// see <see cref="HandleCollectionChanged{TModel, TViewModel}(NotifyCollectionChangedEventArgs, IList{TViewModel}, Func{TModel, TViewModel})"/>
        /// </summary>
        /// <typeparam name="TModel">Type of the models</typeparam>
        /// <typeparam name="TViewModel">Type of the view models</typeparam>
        /// <param name="viewModels">The view models</param>
        /// <param name="args">The change of the model collection</param>
        /// <param name="createViewModel">Creates the view model for a model</param>
        public static void HandleCollectionChanged<TModel, TViewModel>(this IList<TViewModel> viewModels,
            NotifyCollectionChangedEventArgs args, Func<TModel, TViewModel> createViewModel)
        {
            args.HandleCollectionChanged(viewModels, createViewModel);
        }

        private static void InsertViewModels<TModel, TViewModel>(IList<TViewModel> viewModels, int index, IList models,
            Func<TModel, TViewModel> createViewModel)
        {
            if (index < 0)
                index = viewModels.Count;
            foreach (TModel model in models)
            {
                viewModels.Insert(index, createViewModel(model));
                index++;
            }
        }

        private static void RemoveViewModels<TViewModel>(IList<TViewModel> viewModels, int index, int count)
        {
            for (int i = 0; i < count; i++)
                viewModels.RemoveAt(index);
        }
    }
}
