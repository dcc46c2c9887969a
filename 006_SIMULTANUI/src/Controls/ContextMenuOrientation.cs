namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Where a <see cref="MenuButton"/> opens its menu
    /// </summary>
    public enum ContextMenuOrientation
    {
        /// <summary>
        /// Below the button
        /// </summary>
        Below,
        /// <summary>
        /// Above the button
        /// </summary>
        Above,
    }
}
