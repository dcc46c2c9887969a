using SIMULTAN.Data.SimMath;
using System.ComponentModel;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// A value together with the color a <see cref="SimColorMap"/> assigns to it
    /// </summary>
    public class SimColorMarker : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The value at which the marker is placed
        /// </summary>
        public double Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    NotifyPropertyChanged(nameof(Value));
                }
            }
        }
        private double value;

        /// <summary>
        /// The color of the marker
        /// </summary>
        public SimColor Color
        {
            get { return color; }
            set
            {
                if (color != value)
                {
                    color = value;
                    NotifyPropertyChanged(nameof(Color));
                }
            }
        }
        private SimColor color;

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
        /// Initializes a new instance of the SimColorMarker class
        /// </summary>
        /// <param name="value">The value at which the marker is placed</param>
        /// <param name="color">The color of the marker</param>
        public SimColorMarker(double value, SimColor color)
        {
            this.value = value;
            this.color = color;
        }
    }
}
