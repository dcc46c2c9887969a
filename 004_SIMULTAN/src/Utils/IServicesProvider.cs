using System;

namespace SIMULTAN.Utils
{
    /// <summary>
    /// Gives access to the services (dialogs, selection services, ...) the application has registered
    /// </summary>
    public interface IServicesProvider
    {
        /// <summary>
        /// Returns the service registered for a type
        /// </summary>
        /// <param name="serviceType">The type of the service</param>
        /// <returns>The service, or null when no service is registered for this type</returns>
        object GetService(Type serviceType);
    }

    /// <summary>
    /// Extension methods for <see cref="IServicesProvider"/>
    /// </summary>
    public static class ServicesProviderExtensions
    {
        /// <summary>
        /// Returns the service registered for the type <typeparamref name="T"/>
        /// </summary>
        /// <typeparam name="T">The type of the service</typeparam>
        /// <param name="provider">The services provider</param>
        /// <returns>The service, or null (default) when no service is registered for this type</returns>
        public static T GetService<T>(this IServicesProvider provider)
        {
            return (T)provider.GetService(typeof(T));
        }
    }
}
