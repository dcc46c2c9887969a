/*
 * Exposes an image geo-reference's reference point to the property editor as a WPF Point3D,
 * converting between Point3D and the stored SimMath point in both directions. The constructor
 * subscribes to the wrapped reference's PropertyChanged so the editor field refreshes when the
 * point is changed from elsewhere.
 */
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Utils;
using System.ComponentModel;
using System.Windows.Media.Media3D;

namespace SitePlanner.GeoReferenceMap
{
    public class GeoReferencePropertyVM : ViewModelBase
    {
        private ImageGeoReference geoReference;

        [DisplayName("CM_PROP_GEOREF_POSITION_NAME")]
        [Category("CM_PROP_GEOREF_CATEGORY_GENERAL")]
        [LogicalSortKey("A", "A")]
        [EditorTemplate("EditorTemplate_DTPoint3D_LatLong", ResourcePath = "pack://application:,,,/SitePlanner;Component/PropertyEditor/GeoReferenceEditorTemplates.xaml")]
        public Point3D GeoReferencePosition
        {
            get => geoReference.ReferencePoint.ToPoint3D();
            set
            {
                geoReference.ReferencePoint = value.ToSimPoint3D();
                NotifyPropertyChanged(nameof(GeoReferencePosition));
            }
        }

        public GeoReferencePropertyVM(ImageGeoReference geoReference)
        {
            this.geoReference = geoReference;
            this.geoReference.PropertyChanged += GeoReference_PropertyChanged;
        }

        /// <summary>
        /// The property name is not checked, so any change on the reference, including its image
        /// position, re-raises GeoReferencePosition.
        /// </summary>
        private void GeoReference_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(GeoReferencePosition));
        }
    }
}
