namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Where a dragged entry is dropped relative to the entry under the mouse in an ordered list
    /// </summary>
    public enum DropState
    {
        /// <summary>
        /// Not dropped here
        /// </summary>
        None,
        /// <summary>
        /// Before the entry
        /// </summary>
        Front,
        /// <summary>
        /// After the entry
        /// </summary>
        Back,
    }
}
