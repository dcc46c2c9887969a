namespace SitePlanner
{
    /// <summary>
    /// Names of the contextual ribbon groups of the main window which show the site planner's ribbon tabs
    /// (see <see cref="SIMULTAN.UI.Controls.ContextRibbonGroupAttribute"/>)
    /// </summary>
    public static class ContextualGroups
    {
        /// <summary>
        /// The contextual group of the site planner widget (<see cref="SitePlannerVM"/>)
        /// </summary>
        public const string PART_Contextual_SitePlanner = "PART_Contextual_SitePlanner";
    }
}
