using System;
using System.Collections.Generic;

namespace SIMULTAN.Utils
{
    /// <summary>
    /// Holds services by their type. Services that are not found are looked up in the parent provider
    /// </summary>
    public class ServicesProvider : IServicesProvider
    {
        #region Fields

        private Dictionary<Type, object> services = new Dictionary<Type, object>();
        private IServicesProvider parent;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the ServicesProvider class without parent
        /// </summary>
        public ServicesProvider() { }

        /// <summary>
        /// Initializes a new instance of the ServicesProvider class. Services registered here hide those of the parent
        /// </summary>
        /// <param name="parent">The provider asked for services that are not registered here</param>
        public ServicesProvider(IServicesProvider parent)
        {
            this.parent = parent;
        }

        #endregion

        /// <summary>
        /// Registers a service for the type <typeparamref name="T"/>. A service registered earlier for this type is replaced
        /// </summary>
        /// <typeparam name="T">The type under which the service is found</typeparam>
        /// <param name="service">The service</param>
        public void AddService<T>(T service)
        {
            services[typeof(T)] = service;
        }

        /// <inheritdoc />
        public object GetService(Type serviceType)
        {
            if (services.TryGetValue(serviceType, out var service))
                return service;
            return parent?.GetService(serviceType);
        }
    }
}
