using System.ComponentModel;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Settings of the geometry handling shared by all models
    /// </summary>
    public class GeometrySettings : INotifyPropertyChanged
    {
        /// <summary>
        /// The settings
        /// </summary>
        public static GeometrySettings Instance { get; } = new GeometrySettings();

        /// <summary>
        /// The time (in milliseconds) offset surfaces wait after a geometry change before they are recalculated.
        /// Changes within this time are recalculated together. 0 recalculates immediately
        /// </summary>
        public int OffsetSurfaceRecalcDelay
        {
            get { return offsetSurfaceRecalcDelay; }
            set
            {
                if (offsetSurfaceRecalcDelay != value)
                {
                    offsetSurfaceRecalcDelay = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OffsetSurfaceRecalcDelay)));
                }
            }
        }
        private int offsetSurfaceRecalcDelay = 200;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
