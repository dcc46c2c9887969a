using SIMULTAN.Data.Assets;
using SIMULTAN.Data.ValueMappings;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace SIMULTAN.Data.SitePlanner
{
    /// <summary>
    /// A site plan: buildings and maps placed together, colored by value mappings. Stored in its own resource file (.spdxf)
    /// </summary>
    public class SitePlannerProject : SimObjectNew<SitePlannerManager>
    {
        #region Properties

        /// <summary>
        /// The file (resource) the site plan is stored in
        /// </summary>
        public ResourceFileEntry SitePlannerFile { get; }

        /// <summary>
        /// The buildings of the site plan
        /// </summary>
        public ObservableCollection<SitePlannerBuilding> Buildings { get; } = new ObservableCollection<SitePlannerBuilding>();

        /// <summary>
        /// The maps of the site plan
        /// </summary>
        public ObservableCollection<SitePlannerMap> Maps { get; } = new ObservableCollection<SitePlannerMap>();

        /// <summary>
        /// The value mappings used in this site plan (they are part of the project's value mappings as well)
        /// </summary>
        public ObservableCollection<SimValueMapping> ValueMappings { get; } = new ObservableCollection<SimValueMapping>();

        /// <summary>
        /// The value mapping which colors the buildings
        /// </summary>
        public SimValueMapping ActiveValueMapping
        {
            get { return activeValueMapping; }
            set
            {
                if (activeValueMapping != value)
                {
                    activeValueMapping = value;
                    NotifyPropertyChanged(nameof(ActiveValueMapping));
                }
            }
        }
        private SimValueMapping activeValueMapping;

        /// <summary>
        /// True when the buildings are colored by <see cref="ActiveValueMapping"/>, False when they show their own color
        /// </summary>
        public bool IsValueMappingEnabled
        {
            get { return isValueMappingEnabled; }
            set
            {
                if (isValueMappingEnabled != value)
                {
                    isValueMappingEnabled = value;
                    NotifyPropertyChanged(nameof(IsValueMappingEnabled));
                }
            }
        }
        private bool isValueMappingEnabled;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SitePlannerProject class
        /// </summary>
        /// <param name="sitePlannerFile">The file (resource) the site plan is stored in</param>
        public SitePlannerProject(ResourceFileEntry sitePlannerFile)
        {
            this.SitePlannerFile = sitePlannerFile ?? throw new ArgumentNullException(nameof(sitePlannerFile));
            this.Buildings.CollectionChanged += Buildings_CollectionChanged;
        }

        /// <summary>
        /// Returns whether a building of this site plan uses a geometry file
        /// </summary>
        /// <param name="geometryFile">The geometry file</param>
        /// <returns>True when a building uses the file</returns>
        public bool ContainsGeometryModel(ResourceFileEntry geometryFile)
        {
            return this.Buildings.Any(x => x.GeometryModelRes.ResourceFile == geometryFile);
        }

        /// <summary>
        /// Returns whether a map of this site plan uses a map file
        /// </summary>
        /// <param name="geoMapFile">The map file</param>
        /// <returns>True when a map uses the file</returns>
        public bool ContainsGeoMap(ResourceFileEntry geoMapFile)
        {
            return this.Maps.Any(x => x.GeoMapRes.ResourceFile == geoMapFile);
        }

        private void Buildings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (SitePlannerBuilding building in e.OldItems)
                    building.Project = null;
            if (e.NewItems != null)
                foreach (SitePlannerBuilding building in e.NewItems)
                    building.Project = this;
        }
    }
}
