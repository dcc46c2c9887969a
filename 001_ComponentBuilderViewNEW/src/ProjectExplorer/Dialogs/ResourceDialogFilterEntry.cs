namespace ComponentBuilder.ViewNEW.ProjectExplorer.Dialogs
{
    /// <summary>
    /// An entry for the filter selection in the resource dialogs
    /// </summary>
    public class ResourceDialogFilterEntry
    {
        /// <summary>
        /// The filter this entry applies
        /// </summary>
        public string Filter { get; }
        /// <summary>
        /// The text of this entry
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Creates a new filter entry
        /// </summary>
        /// <param name="text">The entry's text</param>
        /// <param name="filter">The filter to be applied</param>
        public ResourceDialogFilterEntry(string text, string filter)
        {
            // Filter holds the ';'-separated extension pattern passed to ExtensionResourceFilter.
            this.Filter = filter;
            this.Text = text;
        }
    }
}
