using SIMULTAN.Data.SimMath;
using System.ComponentModel;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Connects a vertex of the model with a point on the earth (longitude, latitude, height)
    /// </summary>
    public class GeoReference : INotifyPropertyChanged
    {
        /// <summary>
        /// The vertex which is referenced
        /// </summary>
        public Vertex Vertex { get; }

        /// <summary>
        /// The point on the earth: X = longitude, Y = latitude (both in degrees), Z = height
        /// </summary>
        public SimPoint3D ReferencePoint
        {
            get { return referencePoint; }
            set
            {
                if (referencePoint != value)
                {
                    referencePoint = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ReferencePoint)));
                }
            }
        }
        private SimPoint3D referencePoint;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the GeoReference class
        /// </summary>
        /// <param name="vertex">The referenced vertex</param>
        /// <param name="referencePoint">The point on the earth (longitude, latitude, height)</param>
        public GeoReference(Vertex vertex, SimPoint3D referencePoint)
        {
            this.Vertex = vertex;
            this.referencePoint = referencePoint;
        }
    }
}
