/*
 * Wraps an image geo-reference for binding on the map image and in marker lists. ImagePosition
 * converts between a WPF Point and the stored SimMath point. IsSelected is a UI-only flag held
 * here and set by the map viewmodel when the selection moves. GeoReferenceText formats the
 * reference point for display. The constructor subscribes to the wrapped reference's
 * PropertyChanged and Dispose removes that handler, so changes to the reference point keep the
 * text current.
 */
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System.ComponentModel;
using System.Windows;

namespace SitePlanner.GeoReferenceMap
{
    /// <summary>
    /// A viewmodel wrapping a <see cref="ImageGeoReference"/>
    /// </summary>
    public class ImageGeoReferenceVM : ViewModelBase
    {
        /// <summary>
        /// The wrapped GeoReference
        /// </summary>
        public ImageGeoReference GeoReference { get; private set; }

        /// <summary>
        /// The position of the GeoReference in the Map image
        /// <para>Wrapper for <see cref="ImageGeoReference.ImagePosition"/> for easier binding</para>
        /// </summary>
        public Point ImagePosition
        {
            get => GeoReference.ImagePosition.ToPoint();
            set
            {
                // The notification is raised here because the change handler below only reacts to
                // ReferencePoint.
                GeoReference.ImagePosition = value.ToSimPoint();
                NotifyPropertyChanged(nameof(ImagePosition));
            }
        }


        private bool isSelected;
        /// <summary>
        /// Flag indicating whether this GeoReference is selected
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Notifying only on a real change avoids redundant events when the map viewmodel
                // clears the old selection and sets the new one.
                if (isSelected != value)
                {
                    isSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary>
        /// Text describing the <see cref="ImageGeoReference.ReferencePoint"/>
        /// </summary>
        public string GeoReferenceText
        {
            get
            {
                // The fixed-point format shows each coordinate with three decimal places.
                string numberFormat = "F3";
                return $"Marker: {NumberUtils.ToDisplayString(GeoReference.ReferencePoint.X, numberFormat)} / {NumberUtils.ToDisplayString(GeoReference.ReferencePoint.Y, numberFormat)}";
            }

        }

        public ImageGeoReferenceVM(ImageGeoReference geoReference)
        {
            GeoReference = geoReference;
            isSelected = false;

            GeoReference.PropertyChanged += GeoReference_PropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Removing the handler stops the wrapped reference from holding on to this wrapper
                // after disposal.
                GeoReference.PropertyChanged -= GeoReference_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        private void GeoReference_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ReferencePoint feeds GeoReferenceText, so other property changes on the
            // reference are ignored here.
            if (e.PropertyName == nameof(ImageGeoReference.ReferencePoint))
            {
                NotifyPropertyChanged(nameof(GeoReferenceText));
            }
        }
    }
}
