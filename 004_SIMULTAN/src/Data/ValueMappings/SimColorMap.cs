using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace SIMULTAN.Data.ValueMappings
{
    /// <summary>
    /// Base class for the maps which turn a value into a color along a list of <see cref="SimColorMarker"/>s
    /// </summary>
    public abstract class SimColorMap
    {
        #region Properties

        /// <summary>
        /// The markers of the map. Their order does not matter, the map sorts them by value
        /// </summary>
        public ObservableCollection<SimColorMarker> ColorMarkers { get; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a marker was added, removed or changed, i.e., when the map gives other colors
        /// </summary>
        public event EventHandler ColorMapChanged;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimColorMap class
        /// </summary>
        /// <param name="markers">The markers of the map</param>
        protected SimColorMap(IEnumerable<SimColorMarker> markers)
        {
            this.ColorMarkers = new ObservableCollection<SimColorMarker>();
            this.ColorMarkers.CollectionChanged += ColorMarkers_CollectionChanged;
            foreach (var marker in markers)
                this.ColorMarkers.Add(marker);
        }

        #endregion

        /// <summary>
        /// Returns the color for a value. NaN gives <see cref="SimColors.Transparent"/>
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The color of the value</returns>
        public SimColor Map(double value)
        {
            if (double.IsNaN(value) || this.ColorMarkers.Count == 0)
                return SimColors.Transparent;

            var sorted = this.ColorMarkers.OrderBy(x => x.Value).ToList();
            if (value <= sorted[0].Value)
                return sorted[0].Color;
            if (value >= sorted[sorted.Count - 1].Value)
                return sorted[sorted.Count - 1].Color;

            int upper = sorted.FindIndex(x => x.Value > value);
            return MapBetween(value, sorted[upper - 1], sorted[upper]);
        }

        /// <summary>
        /// Returns the color of a value that lies between two neighbouring markers
        /// </summary>
        /// <param name="value">The value, lower.Value &lt;= value &lt; upper.Value</param>
        /// <param name="lower">The marker below the value</param>
        /// <param name="upper">The marker above the value</param>
        /// <returns>The color of the value</returns>
        protected abstract SimColor MapBetween(double value, SimColorMarker lower, SimColorMarker upper);

        private void ColorMarkers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (SimColorMarker marker in e.OldItems)
                    marker.PropertyChanged -= Marker_PropertyChanged;
            if (e.NewItems != null)
                foreach (SimColorMarker marker in e.NewItems)
                    marker.PropertyChanged += Marker_PropertyChanged;

            ColorMapChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ColorMapChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
