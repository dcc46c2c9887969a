namespace ComponentBuilder.ViewNEW.Components.ComponentSelection
{
    /// <summary>
    /// Describes how a selection in the <see cref="SelectionControlTree"/> creates a new component
    /// </summary>
    public enum SelectionControlEditMode
    {
        /// <summary>
        /// A new component is created when left click is released on it.
        /// This mode is almost exclusively used in autocompletion lists, since this gives the user a clean way to escape from the autocompletion process via double click.
        /// </summary>
        LeftClick,

        /// <summary>
        /// A new component is created when the left mouse button is double-clicked on it.
        /// </summary>
        LeftDoubleClick,

        /// <summary>
        /// No new components are created. Behavior must be added via events.
        /// </summary>
        None,
    }
}
