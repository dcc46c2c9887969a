namespace SIMULTAN.Utils
{
    /// <summary>
    /// Gives access to the services (dialogs, selection services, ...) the application has registered
    /// </summary>
    public interface IServicesProvider
    {
        /// <summary>
        /// Returns the service registered for the type <typeparamref name="TService"/>
        /// </summary>
        /// <typeparam name="TService">The type of the service</typeparam>
        /// <returns>The service, or null (default) when no service is registered for this type</returns>
        TService GetService<TService>();
    }
}
