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
        /// Registers a service for the type <typeparamref name="TService"/>. A service registered earlier for this type is replaced
        /// </summary>
        /// <typeparam name="TService">The type under which the service is found</typeparam>
        /// <param name="service">The service</param>
        public void AddService<TService>(TService service)
        {
            services[typeof(TService)] = service;
        }

        /// <inheritdoc />
        public TService GetService<TService>()
        {
            if (services.TryGetValue(typeof(TService), out var service))
                return (TService)service;
            if (parent != null)
                return parent.GetService<TService>();
            return default(TService);
        }
    }
}
