using SIMULTAN.Data.Assets;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// View model of the <see cref="PageSelectionDialog"/>: asks for the page of a document that a component should point to
    /// </summary>
    public class PageSelectionDialogVM
    {
        /// <summary>
        /// The document
        /// </summary>
        public ResourceFileEntry Resource { get; }

        /// <summary>
        /// The chosen page (starting at 1)
        /// </summary>
        public int Page { get; set; } = 1;

        /// <summary>
        /// Creates a new <see cref="PageSelectionDialogVM"/>
        /// </summary>
        /// <param name="resource">The document</param>
        public PageSelectionDialogVM(ResourceFileEntry resource)
        {
            this.Resource = resource;
        }
    }
}
