using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;

namespace SIMULTAN.Data.FlowNetworks
{
    /// <summary>
    /// Base class of the nodes, edges and nested networks of a <see cref="SimFlowNetwork"/>.
    /// A component instance can be placed on an element (<see cref="Content"/>).
    /// </summary>
    public abstract class SimFlowNetworkElement : SimNamedObject<SimNetworkFactory>
    {
        #region Properties

        /// <summary>
        /// A description of the element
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
        /// The component instance placed on this element (through a <see cref="SimInstancePlacementNetwork"/>), null when there is none
        /// </summary>
        public SimComponentInstance Content
        {
            get { return content; }
            internal set
            {
                if (content != value)
                {
                    content = value;
                    NotifyPropertyChanged(nameof(Content));
                }
            }
        }
        private SimComponentInstance content;

        /// <summary>
        /// The network that holds this element, null for a network on top level
        /// </summary>
        public SimFlowNetwork Network
        {
            get { return network; }
            internal set
            {
                if (network != value)
                {
                    network = value;
                    NotifyPropertyChanged(nameof(Network));
                }
            }
        }
        private SimFlowNetwork network;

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

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimFlowNetworkElement class
        /// </summary>
        /// <param name="name">The name of the element</param>
        protected SimFlowNetworkElement(string name)
        {
            this.Name = name;
        }

        #endregion

        #region Factory and Ids

        /// <inheritdoc />
        protected override void OnFactoryChanged(SimNetworkFactory newFactory, SimNetworkFactory oldFactory)
        {
            var oldProject = oldFactory?.ProjectData;
            if (oldProject != null)
                oldProject.IdGenerator.Remove(this);

            var project = newFactory?.ProjectData;
            if (project != null)
            {
                if (Id.LocalId == 0)
                    project.IdGenerator.NextId(this, project.Owner);
                else
                    project.IdGenerator.Reserve(this, new SimId(project.Owner, Id.LocalId));
            }
        }

        /// <summary>
        /// Called by <see cref="SimInstancePlacementNetwork"/> when it is added to or removed from an instance:
        /// links the element with the instance placed on it
        /// </summary>
        /// <param name="oldInstance">The instance the placement belonged to</param>
        /// <param name="newInstance">The instance the placement belongs to now (null when removed)</param>
        internal void OnInstancePlacementChanged(SimComponentInstance oldInstance, SimComponentInstance newInstance)
        {
            if (newInstance != null)
                Content = newInstance;
            else if (Content == oldInstance)
                Content = null;
        }

        /// <summary>
        /// Removes the instance placed on this element from its component (the element is deleted)
        /// </summary>
        internal virtual void RemoveContent()
        {
            if (Content != null)
            {
                var instance = Content;
                Content = null;
                instance.Component?.Instances.Remove(instance);
            }
        }

        /// <summary>
        /// Marks the placement of the instance on this element as <see cref="SimInstancePlacementState.MissingNetwork"/>
        /// (the whole network is deleted, the instance stays with its component)
        /// </summary>
        internal virtual void MarkContentMissing()
        {
            if (Content != null)
            {
                foreach (var placement in Content.Placements)
                {
                    if (placement is SimInstancePlacementNetwork networkPlacement && networkPlacement.NetworkElement == this)
                        networkPlacement.State = SimInstancePlacementState.MissingNetwork;
                }
            }
        }

        /// <summary>
        /// Places a new instance of a component on this element, the copy of another element
        /// </summary>
        /// <param name="original">The element whose content is copied</param>
        internal void CopyContent(SimFlowNetworkElement original)
        {
            if (original.Content?.Component == null)
                return;

            var type = this is SimFlowNetworkEdge ? SimInstanceType.SimulationNetworkEdge : SimInstanceType.SimulationNetworkNode;
            var instance = new SimComponentInstance(new SimInstancePlacementNetwork(this, type));
            original.Content.Component.Instances.Add(instance);
            Content = instance;
        }

        #endregion
    }
}
