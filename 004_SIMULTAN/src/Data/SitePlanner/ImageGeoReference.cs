using SIMULTAN.Data.SimMath;
using System.ComponentModel;

namespace SIMULTAN.Data.SitePlanner
{
    /// <summary>
    /// Ties a position on the image of a <see cref="GeoMap"/> to a position on earth
    /// </summary>
    public class ImageGeoReference : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The position on the image
        /// </summary>
        public SimPoint ImagePosition
        {
            get { return imagePosition; }
            set
            {
                if (imagePosition != value)
                {
                    imagePosition = value;
                    NotifyPropertyChanged(nameof(ImagePosition));
                }
            }
        }
        private SimPoint imagePosition;

        /// <summary>
        /// The position on earth: X = longitude, Y = latitude (WGS1984), Z = height
        /// </summary>
        public SimPoint3D ReferencePoint
        {
            get { return referencePoint; }
            set
            {
                if (referencePoint != value)
                {
                    referencePoint = value;
                    NotifyPropertyChanged(nameof(ReferencePoint));
                }
            }
        }
        private SimPoint3D referencePoint;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the ImageGeoReference class at the origin of the image and of the earth
        /// </summary>
        public ImageGeoReference() { }

        /// <summary>
        /// Initializes a new instance of the ImageGeoReference class
        /// </summary>
        /// <param name="imagePosition">The position on the image</param>
        /// <param name="referencePoint">The position on earth</param>
        public ImageGeoReference(SimPoint imagePosition, SimPoint3D referencePoint)
        {
            this.imagePosition = imagePosition;
            this.referencePoint = referencePoint;
        }

        #endregion
    }
}
