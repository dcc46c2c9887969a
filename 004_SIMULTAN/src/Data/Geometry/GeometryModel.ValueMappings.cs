using SIMULTAN.Data.ValueMappings;
using System.Collections.ObjectModel;

namespace SIMULTAN.Data.Geometry
{
    public partial class GeometryModel
    {
        /// <summary>
        /// The value mappings which can be used to color the geometry of this model
        /// </summary>
        public ObservableCollection<SimValueMapping> ValueMappings { get; } = new ObservableCollection<SimValueMapping>();

        /// <summary>
        /// The value mapping currently used to color the geometry, null when none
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
        /// When True, the geometry is colored by the <see cref="ActiveValueMapping"/>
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
    }
}
