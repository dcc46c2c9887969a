/*
 * Property-editor view model for a site planner map. It exposes the map's elevation provider and
 * grid cell size, reading and writing both directly on the map. The grid size is clamped before it
 * is stored.
 */
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.Utils;
using SIMULTAN.Utils.ElevationProvider;
using System.ComponentModel;

namespace SitePlanner.Viewport
{
    public class GeoMapPropertyVM : ViewModelBase
    {
        private SitePlannerMap map;

        public IServicesProvider ServiceProvider;

        [DisplayName("SP_PROP_GEOMAP_ELEVATION")]
        [LogicalSortKey("A", "A")]
        [EditorTemplate("EditorTemplate_ElevationProvider", ResourcePath = "pack://application:,,,/SitePlanner;Component/PropertyEditor/SitePlannerEditorTemplates.xaml")]
        [Category("SP_PROP_MAP_CATEGORY_GENERAL")]
        public IBulkElevationProvider ElevationProvider
        {
            get => map.ElevationProvider;
            // Unlike GridSize, this setter raises no change notification.
            set => map.ElevationProvider = value;
        }

        [DisplayName("SP_PROP_GEOMAP_GRID_SIZE")]
        [LogicalSortKey("A", "B")]
        [Category("SP_PROP_MAP_CATEGORY_GENERAL")]
        public int GridSize
        {
            get => map.GridCellSize;
            set
            {
                // Clamps to the range 1 to 1000: 0 becomes 1, 2500 becomes 1000, and 50 is kept.
                // The notification is raised after every write.
                int newValue = value;
                if (newValue < 1)
                { newValue = 1; }
                if (newValue > 1000)
                { newValue = 1000; }
                map.GridCellSize = newValue;
                NotifyPropertyChanged(nameof(GridSize));
            }
        }

        public GeoMapPropertyVM(SitePlannerMap map, IServicesProvider serviceProvider)
        {
            this.map = map;
            this.ServiceProvider = serviceProvider;
        }
    }
}
