using System;
using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// Event data naming the resource view model that should be scrolled into view.
    /// </summary>
    public class BringResourceInViewEventArgs : EventArgs
    {
        /// <summary>
        /// The resource to bring to view
        /// </summary>
        public BaseResourceVM Resource { get; set; }
    }
}
