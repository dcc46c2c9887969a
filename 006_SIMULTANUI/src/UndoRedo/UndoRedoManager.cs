using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SIMULTAN.UI.UndoRedo
{
    /// <summary>
    /// Records the changes of a document as <see cref="IUndoItem"/>s so that they can be undone and redone
    /// </summary>
    public class UndoRedoManager : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The items that can be undone, the last executed item at the end
        /// </summary>
        private List<IUndoItem> undoItems = new List<IUndoItem>();
        /// <summary>
        /// The undone items that can be redone, the last undone item at the end
        /// </summary>
        private List<IUndoItem> redoItems = new List<IUndoItem>();

        #endregion

        #region Properties

        /// <summary>
        /// True when there is an item to undo
        /// </summary>
        public bool CanUndo => this.undoItems.Count > 0;

        /// <summary>
        /// True when there is an item to redo
        /// </summary>
        public bool CanRedo => this.redoItems.Count > 0;

        #endregion

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Executes an item and records it when it did something (<see cref="UndoExecutionResult.Executed"/>, or
        /// <see cref="UndoExecutionResult.Handled"/> for items whose change the caller made). A recorded item clears what
        /// could be redone
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The result of the item's execution</returns>
        public UndoExecutionResult Register(IUndoItem item)
        {
            var result = item.Execute();
            if (result == UndoExecutionResult.Executed || result == UndoExecutionResult.Handled)
            {
                this.undoItems.Add(item);
                this.redoItems.Clear();
                NotifyChanged();
            }
            return result;
        }

        /// <summary>
        /// Removes a recorded item without undoing it (for example after the caller undid it itself)
        /// </summary>
        /// <param name="item">The item</param>
        public void UnRegister(IUndoItem item)
        {
            if (this.undoItems.Remove(item) | this.redoItems.Remove(item))
                NotifyChanged();
        }

        /// <summary>
        /// Undoes the last recorded item
        /// </summary>
        public void Undo()
        {
            if (this.CanUndo)
            {
                var item = this.undoItems.Last();
                this.undoItems.RemoveAt(this.undoItems.Count - 1);
                item.Undo();
                this.redoItems.Add(item);
                NotifyChanged();
            }
        }

        /// <summary>
        /// Redoes the last undone item
        /// </summary>
        public void Redo()
        {
            if (this.CanRedo)
            {
                var item = this.redoItems.Last();
                this.redoItems.RemoveAt(this.redoItems.Count - 1);
                item.Redo();
                this.undoItems.Add(item);
                NotifyChanged();
            }
        }

        /// <summary>
        /// Forgets the items that could be redone
        /// </summary>
        public void ClearRedo()
        {
            this.redoItems.Clear();
            NotifyChanged();
        }

        private void NotifyChanged()
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanUndo)));
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanRedo)));
        }
    }
}
