using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System;
using System.Collections.ObjectModel;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// Joins two <see cref="SimNetworkPort"/>s. A connector lives in <see cref="SimNetwork.ContainedConnectors"/> of
    /// the network it is drawn in.
    /// </summary>
    public class SimNetworkConnector : SimNamedObject<SimNetworkCollection>, ISimNetworkElement
    {
        #region Properties

        /// <summary>
        /// The port the connector starts at
        /// </summary>
        public SimNetworkPort Source { get; }

        /// <summary>
        /// The port the connector ends at
        /// </summary>
        public SimNetworkPort Target { get; }

        /// <summary>
        /// A description of the connector
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                if (description != value)
                {
                    description = value;
                    NotifyPropertyChanged(nameof(Description));
                }
            }
        }
        private string description = "";

        /// <summary>
        /// The color the connector is drawn in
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
        private SimColor color = SimColor.FromRgb(128, 128, 128);

        /// <summary>
        /// The geometry that represents this element after the network was converted to a geometry model
        /// (<see cref="GeometricReference.Empty"/> when there is none)
        /// </summary>
        public GeometricReference RepresentationReference
        {
            get { return representationReference; }
            set
            {
                if (representationReference != value)
                {
                    representationReference = value;
                    NotifyPropertyChanged(nameof(RepresentationReference));
                }
            }
        }
        private GeometricReference representationReference = GeometricReference.Empty;

        /// <summary>
        /// The network the connector is part of
        /// </summary>
        public SimNetwork ParentNetwork
        {
            get { return parentNetwork; }
            internal set
            {
                if (parentNetwork != value)
                {
                    parentNetwork = value;
                    NotifyPropertyChanged(nameof(ParentNetwork));
                }
            }
        }
        private SimNetwork parentNetwork;

        /// <summary>
        /// The bend points of the connector between its ports (network editor coordinates)
        /// </summary>
        public ObservableCollection<SimPoint> Points { get; } = new ObservableCollection<SimPoint>();

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimNetworkConnector class. The connector joins the ports once it is
        /// added to <see cref="SimNetwork.ContainedConnectors"/>.
        /// </summary>
        /// <param name="source">The port the connector starts at</param>
        /// <param name="target">The port the connector ends at</param>
        public SimNetworkConnector(SimNetworkPort source, SimNetworkPort target)
        {
            this.Source = source ?? throw new ArgumentNullException(nameof(source));
            this.Target = target ?? throw new ArgumentNullException(nameof(target));
            this.Name = "";
        }

        #endregion

        /// <inheritdoc />
        protected override void OnFactoryChanged(SimNetworkCollection newFactory, SimNetworkCollection oldFactory)
        {
            BaseSimNetworkElement.UpdateId(this, newFactory, oldFactory);
        }
    }
}
