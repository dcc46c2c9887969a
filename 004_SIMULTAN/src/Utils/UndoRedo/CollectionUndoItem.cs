using System.Collections.Generic;

namespace SIMULTAN.Utils.UndoRedo
{
    /// <summary>
    /// Creates undo items that add, insert or remove an item of a list
    /// </summary>
    public static class CollectionUndoItem
    {
        /// <summary>
        /// Creates an undo item that adds an item at the end of a list
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="collection">The list</param>
        /// <param name="item">The item to add</param>
        /// <returns>The undo item</returns>
        public static CollectionUndoItem<T> Add<T>(IList<T> collection, T item)
        {
            return new CollectionUndoItem<T>(collection, item, CollectionUndoItem<T>.Operation.Insert, -1);
        }

        /// <summary>
        /// Creates an undo item that inserts an item at a position of a list
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="collection">The list</param>
        /// <param name="item">The item to insert</param>
        /// <param name="index">The position of the item after inserting</param>
        /// <returns>The undo item</returns>
        public static CollectionUndoItem<T> Insert<T>(IList<T> collection, T item, int index)
        {
            return new CollectionUndoItem<T>(collection, item, CollectionUndoItem<T>.Operation.Insert, index);
        }

        /// <summary>
        /// Creates an undo item that removes an item from a list. Undo puts it back to its position
        /// </summary>
        /// <typeparam name="T">Type of the items</typeparam>
        /// <param name="collection">The list</param>
        /// <param name="item">The item to remove</param>
        /// <returns>The undo item</returns>
        public static CollectionUndoItem<T> Remove<T>(IList<T> collection, T item)
        {
            return new CollectionUndoItem<T>(collection, item, CollectionUndoItem<T>.Operation.Remove, -1);
        }
    }

    /// <summary>
    /// Adds, inserts or removes an item of a list. Created by <see cref="CollectionUndoItem"/>
    /// </summary>
    /// <typeparam name="T">Type of the items</typeparam>
    public class CollectionUndoItem<T> : IUndoItem
    {
        /// <summary>
        /// The change done by the item
        /// </summary>
        internal enum Operation
        {
            /// <summary>
            /// Insert (or add at the end when the index is -1)
            /// </summary>
            Insert,
            /// <summary>
            /// Remove
            /// </summary>
            Remove,
        }

        #region Fields

        private IList<T> collection;
        private T item;
        private Operation operation;
        private int index;
        private bool applied;

        #endregion

        internal CollectionUndoItem(IList<T> collection, T item, Operation operation, int index)
        {
            this.collection = collection;
            this.item = item;
            this.operation = operation;
            this.index = index;
        }

        #region IUndoItem

        /// <summary>
        /// Applies the change. Removing an item that is not in the list returns <see cref="UndoExecutionResult.ChangeSkipped"/>
        /// </summary>
        /// <returns>Whether the change has been applied</returns>
        public UndoExecutionResult Execute()
        {
            applied = false;
            if (operation == Operation.Remove)
            {
                index = collection.IndexOf(item);
                if (index < 0)
                    return UndoExecutionResult.ChangeSkipped;
            }
            else if (index < 0)
                index = collection.Count;

            applied = true;
            Redo();
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            if (!applied)
                return;

            if (operation == Operation.Remove)
                collection.Insert(index, item);
            else
                collection.RemoveAt(index);
        }

        /// <inheritdoc />
        public void Redo()
        {
            if (!applied)
                return;

            if (operation == Operation.Remove)
                collection.RemoveAt(index);
            else
                collection.Insert(index, item);
        }

        #endregion
    }
}
