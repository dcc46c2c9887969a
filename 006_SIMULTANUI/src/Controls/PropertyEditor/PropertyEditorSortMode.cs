namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// The order of the properties in the <see cref="PropertyEditor"/>
    /// </summary>
    public enum PropertyEditorSortMode
    {
        /// <summary>
        /// By their <see cref="LogicalSortKeyAttribute"/>
        /// </summary>
        SortByPriority,
        /// <summary>
        /// By their shown name
        /// </summary>
        SortByName,
    }
}
