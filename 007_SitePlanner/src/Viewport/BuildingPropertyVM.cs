/*
 * Property-editor view model for one site planner building. The attributes supply display-name
 * keys, a category and a sort order. Values are read from and written to the building, and the
 * component section is handed to a BuildingComponentControlVM built from the same building and
 * exchange.
 */
using SIMULTAN.Data.SitePlanner;
using System.ComponentModel;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using System.Windows.Media;
using SIMULTAN.Utils;
using System.Windows;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Exchange;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Utils;
using SitePlanner.ValueMapping;

namespace SitePlanner.Viewport
{
    public class BuildingPropertyVM : ServiceProviderVM
    {
        private SitePlannerBuilding building;

        [DisplayName("SP_PROP_BUILDING_GEOMETRY_FILE")]
        [Category("SP_PROP_BUILDING_CATEGORY_GENERAL")]
        [LogicalSortKey("A", "A")]
        public string BuildingFile => this.building.GeometryModelRes.ResourceFile.Name;

        [DisplayName("SP_PROP_BUILDING_COLOR")]
        [Category("SP_PROP_BUILDING_CATEGORY_GENERAL")]
        [LogicalSortKey("A", "B")]
        public System.Windows.Media.Color CustomColor
        {
            // Converts between the building's color type and the WPF Color with ToColor and
            // ToSimColor.
            get => this.building.CustomColor.ToColor();
            // The setter writes and notifies every time, even when the color is unchanged.
            set
            {
                this. building.CustomColor = value.ToSimColor();
                NotifyPropertyChanged(nameof(this.CustomColor));
            }
        }

        [DisplayName("SP_PROP_BUILDING_COMPONENT")]
        [LogicalSortKey("A", "C")]
        [EditorTemplate("EditorTemplate_ValueFieldComponent", ResourcePath = "pack://application:,,,/SitePlanner;Component/PropertyEditor/SitePlannerEditorTemplates.xaml")]
        [Category("SP_PROP_BUILDING_CATEGORY_GENERAL")]
        public BuildingComponentControlVM Component { get; private set; }

        public BuildingPropertyVM(SitePlannerBuilding building, IServicesProvider serviceProvider, ComponentGeometryExchange sitePlannerCommunicator) : base(serviceProvider)
        {
            this.building = building;

            // Created once, in the constructor. The private setter keeps the editor from replacing
            // it.
            this.Component = new BuildingComponentControlVM(this.ServiceProvider, building, sitePlannerCommunicator);
        }
    }
}
