namespace SIMULTAN.Utils.UndoRedo
{
    /// <summary>
    /// Result of <see cref="IUndoItem.Execute"/>
    /// </summary>
    public enum UndoExecutionResult
    {
        /// <summary>
        /// Execute has applied the change
        /// </summary>
        Executed,
        /// <summary>
        /// The change was already applied before the item was registered, Execute had nothing to do
        /// </summary>
        Handled,
        /// <summary>
        /// The change could not be applied (or, for groups, at least one part of it)
        /// </summary>
        ChangeFailed,
        /// <summary>
        /// The change was not applied because there was nothing to change (or, for groups, at least one part of it)
        /// </summary>
        ChangeSkipped,
    }
}
