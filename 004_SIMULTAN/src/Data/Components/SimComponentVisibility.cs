namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Who may see a component
    /// </summary>
    public enum SimComponentVisibility
    {
        /// <summary>
        /// The component is always visible
        /// </summary>
        AlwaysVisible = 0,
        /// <summary>
        /// The component is visible to everyone taking part in the project (public)
        /// </summary>
        Public = 1,
        /// <summary>
        /// The component is visible to its owner only
        /// </summary>
        Owner = 2,
    }
}
