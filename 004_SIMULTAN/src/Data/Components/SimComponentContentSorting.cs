namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// How the children of a component are sorted
    /// </summary>
    public enum SimComponentContentSorting
    {
        /// <summary>
        /// Sorted by the component name
        /// </summary>
        ByName = 0,
        /// <summary>
        /// Sorted by the slot
        /// </summary>
        Slots = 1,
    }
}
