using SIMULTAN.Exceptions;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using SIMULTAN.Utils.ElevationProvider;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Net;
using System.IO;
using SIMULTAN.Plugins;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Provides functions to get elevation data for longitude latitude coordinates (World geodetic system 1984)
    /// </summary>
    public class ElevationProviderService : IElevationProviderService
    {
        /// <summary>
        /// Filled once in the constructor and only exposed read-only through the properties below.
        /// </summary>
        private List<IElevationProvider> elevationProviders;
        private List<IBulkElevationProvider> bulkElevationProviders;

        /// <summary>
        /// The available element providers
        /// </summary>
        public IEnumerable<IElevationProvider> ElevationProviders 
        { 
            get => elevationProviders; 
        }

        /// <summary>
        /// The available element providers (that support bulk loading)
        /// </summary>
        public IEnumerable<IBulkElevationProvider> BulkElevationProviders
        {
            get => bulkElevationProviders;
        }

        /// <summary>
        /// Creates a new instance that discovers and supports all <see cref="IElevationProvider"/>s in the plugins. 
        /// Additionally the <see cref="GeolandElevationProvider"/> is setup.
        /// </summary>
        /// <param name="serviceProvider"></param>
        public ElevationProviderService(ServicesProvider serviceProvider)
        {
            elevationProviders = new List<IElevationProvider>();
            bulkElevationProviders = new List<IBulkElevationProvider>();

            // Scans every type of every plugin assembly; a type needs both the attribute and the
            // matching interface to be instantiated.
            foreach (var asm in PluginManager.Instance.PluginAssemblies)
            {
                foreach (var type in asm.GetTypes())
                {
                    // The attribute alone is not enough: a marked type that does not implement the
                    // interface is skipped without any message.
                    if (type.GetCustomAttribute<ElevationProviderAttribute>() != null && typeof(IElevationProvider).IsAssignableFrom(type))
                    {
                        try
                        {
                            // Needs a public parameterless constructor; any failure is reported
                            // and scanning continues with the next type.
                            elevationProviders.Add((IElevationProvider)Activator.CreateInstance(type));
                        }
                        catch (Exception ex)
                        {
                            // The exception is written to a file first so that the message can
                            // show that file's full path.
                            var receivedFile = ExceptionToFileWriter.Write(ex);

                            serviceProvider.GetService<IMessageService>().ShowMessage(
                                string.Format(SIMULTAN.Lang.EP_MAIN_MSGBOX_PROVIDER_NOT_LOADED, ex.Message, receivedFile.FullName),
                                SIMULTAN.Lang.GEO_MAIN_MSGBOX_UNHANDLED_EXCEPTION_TITLE);
                        }
                    }

                    // Checked independently of the single-point check, so a type carrying both
                    // attributes gets two separate instances, one in each list.
                    if (type.GetCustomAttribute<BulkElevationProviderAttribute>() != null && typeof(IBulkElevationProvider).IsAssignableFrom(type))
                    {
                        try
                        {
                            bulkElevationProviders.Add((IBulkElevationProvider)Activator.CreateInstance(type));
                        }
                        catch (Exception ex)
                        {
                            var receivedFile = ExceptionToFileWriter.Write(ex);

                            serviceProvider.GetService<IMessageService>().ShowMessage(
                                string.Format(SIMULTAN.Lang.EP_MAIN_MSGBOX_PROVIDER_NOT_LOADED, ex.Message, receivedFile.FullName),
                                SIMULTAN.Lang.GEO_MAIN_MSGBOX_UNHANDLED_EXCEPTION_TITLE);
                        }
                    }
                }
            }

            // Added after plugin discovery, so it always comes last in ElevationProviders and
            // never appears in the bulk list.
            elevationProviders.Add(new GeolandElevationProvider());
        }
    }

    /// <summary>
    /// Provides the elevation in Austria for a longitude and latitude coordiante (World geodetic system 1984).
    /// Special thanks go to the State of Upper Austria and Geolan!
    /// </summary>
    public class GeolandElevationProvider : IElevationProvider
    {
        /// <summary>
        /// The address of the elevation service, a setting. Placeholder 0 takes the longitude and placeholder 1 the latitude,
        /// each formatted with seven decimals.
        /// </summary>
        public static string API_URL_FORMAT = "http://voibos.rechenraum.com/voibos/voibos?name=hoehenservice&Koordinate={0:0.0000000},{1:0.0000000}&CRS=4326";

        /// <summary>
        /// The maximum desired zoom level. Higher zoom level might give a better resolution.
        /// </summary>
        public int MaxZoomLevel => 15;

        /// <summary>
        /// Gets the elevation at the given longitude and latitude.
        /// Only works for points inside of Austria
        /// </summary>
        /// <param name="longitude">The longitude in WGS1984</param>
        /// <param name="latitude">The latitude in WGS1984</param>
        /// <param name="zoomLevel">Ignored</param>
        /// <returns>The elevation above sea level</returns>
        public double GetElevationAtPoint(double longitude, double latitude, int zoomLevel = 0)
        {
            try
            {
                // Invariant culture keeps the decimal point a dot; a comma-decimal culture would
                // clash with the comma that separates the two coordinates.
                var url = string.Format(CultureInfo.InvariantCulture, API_URL_FORMAT, longitude, latitude);
                using (var client = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) })
                {
                    var loadTask = client.GetStreamAsync(url);
                    // Blocks the calling thread until the response stream arrives or the 10 second
                    // timeout is reached.
                    loadTask.Wait();

                    using (var response = loadTask.Result)
                    {
                        if (response != null)
                        {
                            using (var streamReader = new StreamReader(response))
                            {
                                var retVal = JObject.Parse(streamReader.ReadToEnd());

                                // Any status other than the success value falls through to the
                                // exception at the end of the method.
                                if ((string)retVal["abfragestatus"] == "erfolgreich")
                                {
                                    // Parsed with invariant culture so a dot decimal separator in
                                    // the response is read correctly on any machine.
                                    return double.Parse((string)retVal["hoeheDTM"], CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }
            }
            catch (AggregateException ex)
            {
                throw new ElevationNotFoundException("", ex);
            }
            catch (WebException ex)
            {
                // Web failures are wrapped with an empty message; the cause is kept as the inner
                // exception.
                throw new ElevationNotFoundException("", ex);
            }

            // Reached when the stream is null or the status is not the success value.
            throw new ElevationNotFoundException();
        }

        /// <summary>
        /// Calculates the corrosponding zoomLevel to request the height for the desired gridCellSize (in meters)
        /// </summary>
        /// <param name="gridCellSize">The desired grid cell size in meters</param>
        /// <returns>The zoomLevel</returns>
        public int GetZoomLevelForGridCellSize(double gridCellSize)
        {
            // The zoom level is ignored by GetElevationAtPoint, so any returned value behaves the
            // same.
            return 0;
        }

        /// <summary>
        /// The displayed name of the provider
        /// </summary>
        /// <returns></returns>
        public string GetDisplayName()
        {
            return SIMULTAN.Lang.EP_GEOLAND_DISPLAY_NAME;
        }
    }
}
