/*
 * View model for a dialog that holds a geographic reference point as longitude, latitude and
 * height, raising PropertyChanged on every property set so bindings refresh. Setting the UTM
 * coordinate converts it to WGS-84 and overwrites longitude and latitude, but leaves height
 * untouched. The constructor builds one command that asks an elevation provider for the height at
 * the current point, then wraps each provider from the elevation service in an ElevationProviderVM
 * that shares this command. Error messages go through the message service with MainDialog passed
 * along, so it should be assigned before the command runs.
 */
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SIMULTAN.Utils.ElevationProvider;

namespace GeometryViewer.View.GeoReferences
{
    /// <summary>
    /// Vm for the Georeference dialog.
    /// </summary>
    public class SetGeoReferenceDialogVM : INotifyPropertyChanged
    {

    /// <summary>
    /// Longitude value in WGS-84 coordinate format.
    /// </summary>
    private double longitude;

    /// <summary>
    /// Longitude value in WGS-84 coordinate format.
    /// </summary>
    public double Longitude
    {
      get => longitude;
      set
      {
        longitude = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Longitude)));
      }
    }

    /// <summary>
    /// Latitude value in WGS-84 coordinate format.
    /// </summary>
    private double latitude;

    /// <summary>
    /// Latitude value in WGS-84 coordinate format.
    /// </summary>
    public double Latitude
    {
      get => latitude;
      set
      {
        latitude = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Latitude)));
      }
    }

    /// <summary>
    /// Height value.
    /// </summary>
    private double height;

    /// <summary>
    /// Height value.
    /// </summary>
    public double Height
    {
      get => height;
      set
      {
        height = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Height)));
      }
    }

    /// <summary>
    /// In-center UTM coordinate.
    /// </summary>
    private SIMULTAN.Data.Geometry.UTMCoord utm;

    /// <summary>
    /// In-center UTM coordinate.
    /// </summary>
    public SIMULTAN.Data.Geometry.UTMCoord UTM
    {
      get => utm;
      set
      {
        utm = value;
        // The converted point carries longitude in X and latitude in Y; Z is ignored. The
        // Longitude and Latitude setters each raise their own notification before the UTM
        // notification below.
        SimPoint3D LatLong = GeoReferenceAlgorithms.ConvertUTMToWGS84(utm);
        Longitude = LatLong.X;
        Latitude = LatLong.Y;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UTM)));
      }
    }

    /// <summary>
    /// WGS-84 format enabled.
    /// </summary>
    private bool isWGSFormatEnabled;

    /// <summary>
    /// WGS-84 format enabled.
    /// </summary>
    public bool IsWGSFormatEnabled
    {
      get => isWGSFormatEnabled;
      set
      {
        isWGSFormatEnabled = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsWGSFormatEnabled)));
      }
    }

    /// <summary>
    /// UTM format enabled.
    /// </summary>
    private bool isUTMFormatEnabled;

    /// <summary>
    /// UTM format enabled.
    /// </summary>
    public bool IsUTMFormatEnabled
    {
      get => isUTMFormatEnabled;
      set
      {
        isUTMFormatEnabled = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsUTMFormatEnabled)));
      }
    }

    /// <summary>
    /// Passed to every error message shown by the height command; it stays null unless someone
    /// assigns it.
    /// </summary>
    public SetGeoReferenceDialog MainDialog { get; set; }

    /// <summary>
    /// Elevation providers.
    /// </summary>
    private List<ElevationProviderVM> elevationProviders;

    /// <summary>
    /// Get elevation providers.
    /// </summary>
    public List<ElevationProviderVM> ElevationProviders
    {
      get => this.elevationProviders;
      set
      {
        this.elevationProviders = value;

        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ElevationProviders)));
      }
    }

    private IServicesProvider servicesProvider;

    /// <summary>
    /// Command to retrieve the height from API source.
    /// </summary>
    private ICommand getAPIHeightCommand;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SetGeoReferenceDialogVM(IServicesProvider servicesProvider) : this(0, 0, 0, servicesProvider)
        {
        }

        public SetGeoReferenceDialogVM(double longitude, double latitude, double height, IServicesProvider servicesProvider)
        {
            // Backing fields are written directly, so no PropertyChanged events fire for the
            // initial values.
            this.longitude = longitude;
            this.height = height;
            this.latitude = latitude;

            this.servicesProvider = servicesProvider;

            // The check runs after the field is assigned, but a null provider still throws before
            // any command or provider list is built.
            if (servicesProvider == null)
                throw new ArgumentNullException();

            IsWGSFormatEnabled = true;
            IsUTMFormatEnabled = false;

            // The command parameter is cast to IElevationProvider; any other object throws
            // InvalidCastException, which escapes because only ElevationNotFoundException is
            // caught.
            getAPIHeightCommand = new LCommand((x) =>
            {
                try
                {
                    IElevationProvider ep = (IElevationProvider)x;

                    // The zoom level for a grid cell size of 1.0 is requested before the
                    // coordinate checks, so the provider is queried even when the point is later
                    // rejected.
                    int zoomLevel = ep.GetZoomLevelForGridCellSize(1.0);

                    // Bounds are inclusive: latitude 90 passes, while 90.5 shows an error and
                    // leaves Height unchanged. Latitude is checked first, so when both values are
                    // out of range only the latitude message appears.
                    if (Latitude < -90 || Latitude > 90)
                    {
                        servicesProvider.GetService<IMessageService>().ShowMessage(Lang.GEO_GEOREF_LATITUDE_ERROR, Lang.CM_ERROR, MessageType.Error, MainDialog);
                        return;
                    }

                    if (Longitude < -180 || Longitude > 180)
                    {
                        servicesProvider.GetService<IMessageService>().ShowMessage(Lang.GEO_GEOREF_LONGITUDE_ERROR, Lang.CM_ERROR, MessageType.Error, MainDialog);
                        return;
                    }

                    // The provider takes longitude before latitude. Assigning through the Height
                    // property raises PropertyChanged, so the dialog shows the fetched value.
                    Height = ep.GetElevationAtPoint(Longitude, Latitude, zoomLevel);
                }
                catch (ElevationNotFoundException ex)
                {
                    // The provider's exception text is appended on a new line after the localized
                    // message, and Height keeps its previous value.
                    servicesProvider.GetService<IMessageService>().ShowMessage($"{Lang.GEO_GEOREF_ELEVATION_API_ERROR}\n{ex.Message}", Lang.CM_ERROR, MessageType.Error, MainDialog);
                }
            });

            // Initialize ElevationProviders
            ElevationProviders = servicesProvider.GetService<IElevationProviderService>().ElevationProviders
                .Select(x => new ElevationProviderVM(x, getAPIHeightCommand)).ToList();
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
