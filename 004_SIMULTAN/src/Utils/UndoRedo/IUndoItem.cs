namespace SIMULTAN.Utils.UndoRedo
{
    /// <summary>
    /// A change that can be undone and redone. Registered at an undo manager, which calls <see cref="Execute"/> once
    /// and then <see cref="Undo"/> and <see cref="Redo"/> in turn
    /// </summary>
    public interface IUndoItem
    {
        /// <summary>
        /// Applies the change for the first time. Called when the item is registered
        /// </summary>
        /// <returns>Whether the change has been applied</returns>
        UndoExecutionResult Execute();
        /// <summary>
        /// Reverts the change. Does nothing when Execute did not apply the change
        /// </summary>
        void Undo();
        /// <summary>
        /// Applies the change again after it has been undone
        /// </summary>
        void Redo();
    }
}
