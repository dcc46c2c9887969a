using SIMULTAN.UI;
using SIMULTAN.Utils;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.PluginManagers
{
    /// <summary>
    /// Base class for all plugin lists and entries
    /// </summary>
    public abstract class BasePluginListVM : ServiceProviderVM
    {
        /// <summary>
        /// True if the can be updated, either by itself or its dependencies,
        /// else false
        /// </summary>
        public bool CanUpdate { get; protected set; }

        /// <summary>
        /// True if all entries within this plugin can be updated, either itself
        /// or children,
        /// else false
        /// </summary>
        public abstract bool CanUpdateAll { get; }

        /// <summary>
        /// A list of all weblinks associated with this list.
        /// If applicable for the <see cref="GroupingType"/> type
        /// </summary>
        public abstract List<PluginLinkVM> Links { get; }

        /// <summary>
        /// The plugin's author
        /// </summary>
        public abstract string Author { get; }

        /// <summary>
        /// A text representing the version of this plugin
        /// </summary>
        public abstract string VersionText { get; }

        /// <summary>
        /// This plugin's grouping type
        /// </summary>
        public abstract PluginListGroupType GroupingType { get; }

        /// <summary>
        /// Text used for ordering entries in the list; the application returns an empty string.
        /// </summary>
        public abstract string SortingText { get; }

        /// <summary>
        /// The hosting manager; entries use it for its window and server-reachability state.
        /// </summary>
        protected PluginManagerVM ParentVM { get; }

        public BasePluginListVM(PluginManagerVM parentVM, IServicesProvider serviceProvider) : base(serviceProvider)
        {
            this.ParentVM = parentVM;
        }
    }
}
