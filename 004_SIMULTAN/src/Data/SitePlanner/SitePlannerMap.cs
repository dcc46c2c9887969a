using SIMULTAN.Projects;
using SIMULTAN.Utils.ElevationProvider;
using System;
using System.ComponentModel;

namespace SIMULTAN.Data.SitePlanner
{
    /// <summary>
    /// A map (<see cref="GeoMap"/> file, .gmdxf) placed in a <see cref="SitePlannerProject"/>, with the elevation provider
    /// that shapes its terrain
    /// </summary>
    public class SitePlannerMap : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The map file
        /// </summary>
        public ResourceReference GeoMapRes { get; }

        /// <summary>
        /// The name of the type of the elevation provider (stored in the file). Empty when the map has none
        /// </summary>
        public string ElevationProviderTypeName
        {
            get { return elevationProviderTypeName; }
            set
            {
                if (elevationProviderTypeName != value)
                {
                    elevationProviderTypeName = value;
                    NotifyPropertyChanged(nameof(ElevationProviderTypeName));
                }
            }
        }
        private string elevationProviderTypeName = "";

        /// <summary>
        /// The elevation provider of the map. Setting a provider stores the name of its type in
        /// <see cref="ElevationProviderTypeName"/>; setting null (e.g., when the stored provider is not installed) keeps the
        /// name, so it is not lost from the file
        /// </summary>
        public IBulkElevationProvider ElevationProvider
        {
            get { return elevationProvider; }
            set
            {
                if (elevationProvider != value)
                {
                    elevationProvider = value;
                    if (value != null)
                        this.ElevationProviderTypeName = value.GetType().Name;
                    NotifyPropertyChanged(nameof(ElevationProvider));
                }
            }
        }
        private IBulkElevationProvider elevationProvider;

        /// <summary>
        /// The size of the cells of the terrain grid in meters
        /// </summary>
        public int GridCellSize
        {
            get { return gridCellSize; }
            set
            {
                if (gridCellSize != value)
                {
                    gridCellSize = value;
                    NotifyPropertyChanged(nameof(GridCellSize));
                }
            }
        }
        private int gridCellSize = 10;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SitePlannerMap class
        /// </summary>
        /// <param name="geoMapRes">The map file</param>
        public SitePlannerMap(ResourceReference geoMapRes)
        {
            this.GeoMapRes = geoMapRes ?? throw new ArgumentNullException(nameof(geoMapRes));
        }
    }
}
