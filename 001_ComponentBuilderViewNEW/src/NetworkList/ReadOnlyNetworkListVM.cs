using SIMULTAN.Projects;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Read-only version of the networklist vm
    /// </summary>
    public class ReadOnlyNetworkListVM : NetworkListVM
    {
        /// <summary>
        /// Creates a new list vm
        /// </summary>
        /// <param name="mainWindowVM">The main VM of the program</param>
        /// <param name="serviceProvider">The global service provider</param>
        public ReadOnlyNetworkListVM(MainWindowContent.MainWindowVM mainWindowVM, SIMULTAN.Utils.IServicesProvider serviceProvider)
            : base(mainWindowVM, true, serviceProvider)
        { }
    }
}
