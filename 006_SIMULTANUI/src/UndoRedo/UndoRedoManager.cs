using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;

namespace SIMULTAN.UI.UndoRedo
{
    /// <summary>
    /// Keeps the changes of a document that can be undone. A change is executed when it is registered and then kept on the
    /// undo stack; registering a change clears the changes that could be redone
    /// </summary>
    public class UndoRedoManager
    {
        private List<IUndoItem> undoStack = new List<IUndoItem>();
        private List<IUndoItem> redoStack = new List<IUndoItem>();

        /// <summary>
        /// Executes a change and keeps it for undoing. Changes that failed or had nothing to change are not kept
        /// </summary>
        /// <param name="item">The change</param>
        /// <returns>The result of executing the change</returns>
        public UndoExecutionResult Register(IUndoItem item)
        {
            var result = item.Execute();
            if (result == UndoExecutionResult.Executed || result == UndoExecutionResult.Handled)
            {
                this.undoStack.Add(item);
                this.redoStack.Clear();
            }
            return result;
        }

        /// <summary>
        /// Forgets a registered change, for example after the operation that made it was cancelled and undid it itself.
        /// The change itself is not undone here
        /// </summary>
        /// <param name="item">The change</param>
        public void UnRegister(IUndoItem item)
        {
            this.undoStack.Remove(item);
            this.redoStack.Remove(item);
        }

        /// <summary>
        /// Undoes the last change. Does nothing when there is none
        /// </summary>
        public void Undo()
        {
            if (this.undoStack.Count > 0)
            {
                var item = this.undoStack[this.undoStack.Count - 1];
                this.undoStack.RemoveAt(this.undoStack.Count - 1);
                item.Undo();
                this.redoStack.Add(item);
            }
        }

        /// <summary>
        /// Applies the last undone change again. Does nothing when there is none
        /// </summary>
        public void Redo()
        {
            if (this.redoStack.Count > 0)
            {
                var item = this.redoStack[this.redoStack.Count - 1];
                this.redoStack.RemoveAt(this.redoStack.Count - 1);
                item.Redo();
                this.undoStack.Add(item);
            }
        }

        /// <summary>
        /// Forgets the changes that could be redone
        /// </summary>
        public void ClearRedo()
        {
            this.redoStack.Clear();
        }
    }
}
