using SIMULTAN.Data.Assets;
using SIMULTAN.Projects;
using System;
using System.Collections.ObjectModel;

namespace SIMULTAN.Data.SitePlanner
{
    /// <summary>
    /// A geo-referenced map: an image resource together with the <see cref="ImageGeoReference"/>s that place it on earth.
    /// Stored in its own resource file (.gmdxf)
    /// </summary>
    public class GeoMap : SimObjectNew<SitePlannerManager>
    {
        #region Properties

        /// <summary>
        /// The file (resource) the map is stored in
        /// </summary>
        public ResourceFileEntry GeoMapFile { get; }

        /// <summary>
        /// The image of the map. Null while no image has been chosen
        /// </summary>
        public ResourceReference MapImageRes
        {
            get { return mapImageRes; }
            set
            {
                if (mapImageRes != value)
                {
                    mapImageRes = value;
                    NotifyPropertyChanged(nameof(MapImageRes));
                }
            }
        }
        private ResourceReference mapImageRes;

        /// <summary>
        /// The points which tie positions on the image to positions on earth
        /// </summary>
        public ObservableCollection<ImageGeoReference> GeoReferences { get; } = new ObservableCollection<ImageGeoReference>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the GeoMap class
        /// </summary>
        /// <param name="geoMapFile">The file (resource) the map is stored in</param>
        public GeoMap(ResourceFileEntry geoMapFile)
        {
            this.GeoMapFile = geoMapFile ?? throw new ArgumentNullException(nameof(geoMapFile));
        }
    }
}
