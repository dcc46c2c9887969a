using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Utils.UndoRedo
{
    /// <summary>
    /// Combines several changes into one step. The items are executed and redone in their order
    /// and undone in reverse order
    /// </summary>
    public class GroupUndoItem : IUndoItem
    {
        #region Properties

        /// <summary>
        /// The items of the group. Items may be added until the group is executed
        /// </summary>
        public List<IUndoItem> Items { get; }

        /// <summary>
        /// The items that applied their change during Execute (and nested groups, which undo only their applied part).
        /// Only these are undone and redone
        /// </summary>
        private List<IUndoItem> appliedItems = new List<IUndoItem>();

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new, empty instance of the GroupUndoItem class
        /// </summary>
        public GroupUndoItem()
        {
            this.Items = new List<IUndoItem>();
        }

        /// <summary>
        /// Initializes a new instance of the GroupUndoItem class
        /// </summary>
        /// <param name="items">The items of the group</param>
        public GroupUndoItem(IEnumerable<IUndoItem> items)
        {
            this.Items = items.ToList();
        }

        #endregion

        #region IUndoItem

        /// <summary>
        /// Executes all items. Returns <see cref="UndoExecutionResult.ChangeFailed"/> when an item failed,
        /// otherwise <see cref="UndoExecutionResult.ChangeSkipped"/> when an item was skipped, otherwise
        /// <see cref="UndoExecutionResult.Executed"/>
        /// </summary>
        /// <returns>The combined result of the items</returns>
        public UndoExecutionResult Execute()
        {
            appliedItems.Clear();
            bool failed = false, skipped = false;

            foreach (var item in Items)
            {
                var result = item.Execute();
                if (result == UndoExecutionResult.Executed || result == UndoExecutionResult.Handled || item is GroupUndoItem)
                    appliedItems.Add(item);

                if (result == UndoExecutionResult.ChangeFailed)
                    failed = true;
                else if (result == UndoExecutionResult.ChangeSkipped)
                    skipped = true;
            }

            if (failed)
                return UndoExecutionResult.ChangeFailed;
            if (skipped)
                return UndoExecutionResult.ChangeSkipped;
            return UndoExecutionResult.Executed;
        }

        /// <inheritdoc />
        public void Undo()
        {
            for (int i = appliedItems.Count - 1; i >= 0; i--)
                appliedItems[i].Undo();
        }

        /// <inheritdoc />
        public void Redo()
        {
            foreach (var item in appliedItems)
                item.Redo();
        }

        #endregion
    }
}
