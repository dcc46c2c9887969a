using SIMULTAN.UI;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.Options
{
    /// <summary>
    /// Base class for all options tabs
    /// </summary>
    public abstract class BaseOptionsWidgetVM: ServiceProviderVM
    {
        /// <summary>
        /// Returns the title that should be displayed on this tab
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Creates a new backstage options page with the specified title
        /// </summary>
        /// <param name="title">The title</param>
        /// <param name="serviceProvider">The applications <see cref="IServicesProvider"/></param>
        public BaseOptionsWidgetVM(string title, IServicesProvider serviceProvider) : base(serviceProvider)
        {
            // The title is only set here and never changes for the lifetime of the page.
            Title = title;
        }

        /// <summary>
        /// Applies the settings on the backstages options page to the application
        /// </summary>
        /// <returns>True, when the application needs a restart to apply the settings</returns>
        public abstract bool Apply();

        /// <summary>
        /// Conform the current Options settings. Return wether a sonfirmation is needed
        /// </summary>
        /// <returns>True if the user should be asked for confirmation. False, if not.</returns>
        public virtual bool ConformApply()
        {
            // By default a page asks for no confirmation before its settings are applied; pages
            // override this to require one.
            return false;
        }
    }
}
