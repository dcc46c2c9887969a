using SIMULTAN.Utils;

namespace SIMULTAN.UI
{
    /// <summary>
    /// Base class for view models that need the services of the application (dialogs, selection services, ...)
    /// </summary>
    public abstract class ServiceProviderVM : ViewModelBase
    {
        /// <summary>
        /// The services of the application
        /// </summary>
        public IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// Creates a new view model
        /// </summary>
        /// <param name="serviceProvider">The services of the application</param>
        protected ServiceProviderVM(IServicesProvider serviceProvider)
        {
            this.ServiceProvider = serviceProvider;
        }
    }
}
