using System.Collections.Generic;

namespace SIMULTAN.Utils.ElevationProvider
{
    /// <summary>
    /// Service which offers the available elevation providers
    /// </summary>
    public interface IElevationProviderService
    {
        /// <summary>
        /// The available providers for single points
        /// </summary>
        IEnumerable<IElevationProvider> ElevationProviders { get; }

        /// <summary>
        /// The available providers for whole map areas
        /// </summary>
        IEnumerable<IBulkElevationProvider> BulkElevationProviders { get; }
    }
}
