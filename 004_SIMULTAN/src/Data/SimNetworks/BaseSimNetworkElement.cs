using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// Base class of the blocks, ports and nested networks of a <see cref="SimNetwork"/>
    /// </summary>
    public abstract class BaseSimNetworkElement : SimNamedObject<SimNetworkCollection>, ISimNetworkElement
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
        /// Position of the element in the network editor (for ports: relative to their element)
        /// </summary>
        public SimPoint Position
        {
            get { return position; }
            set
            {
                if (position != value)
                {
                    position = value;
                    NotifyPropertyChanged(nameof(Position));
                }
            }
        }
        private SimPoint position;

        /// <summary>
        /// Width of the element in the network editor
        /// </summary>
        public double Width
        {
            get { return width; }
            set
            {
                if (width != value)
                {
                    width = value;
                    NotifyPropertyChanged(nameof(Width));
                }
            }
        }
        private double width = 100;

        /// <summary>
        /// Height of the element in the network editor
        /// </summary>
        public double Height
        {
            get { return height; }
            set
            {
                if (height != value)
                {
                    height = value;
                    NotifyPropertyChanged(nameof(Height));
                }
            }
        }
        private double height = 100;

        /// <summary>
        /// The color the element is drawn in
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
        /// The network that holds the element, null when the element is not part of a network (or is a network on top level)
        /// </summary>
        public virtual SimNetwork ParentNetwork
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
        /// The ports of the element. Adding a port sets its <see cref="SimNetworkPort.ParentNetworkElement"/>,
        /// removing it deletes its connectors and the instance placed on it.
        /// </summary>
        public ObservableCollection<SimNetworkPort> Ports { get; }

        #endregion

        #region Collection

        private class SimNetworkPortCollection : ObservableCollection<SimNetworkPort>
        {
            private readonly BaseSimNetworkElement owner;

            internal SimNetworkPortCollection(BaseSimNetworkElement owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, SimNetworkPort item)
            {
                owner.OnPortAdding(item);
                base.InsertItem(index, item);
                owner.OnPortAdded(item);
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                owner.OnPortRemoving(item);
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, SimNetworkPort item)
            {
                var old = this[index];
                owner.OnPortRemoving(old);
                owner.OnPortAdding(item);
                base.SetItem(index, item);
                owner.OnPortAdded(item);
            }

            protected override void ClearItems()
            {
                foreach (var item in this.ToList())
                    owner.OnPortRemoving(item);
                base.ClearItems();
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the BaseSimNetworkElement class
        /// </summary>
        /// <param name="name">The name of the element</param>
        /// <param name="position">The position of the element</param>
        protected BaseSimNetworkElement(string name, SimPoint position)
        {
            this.Name = name;
            this.position = position;
            this.Ports = new SimNetworkPortCollection(this);
        }

        #endregion

        #region Ports

        private void OnPortAdding(SimNetworkPort port)
        {
            if (port == null)
                throw new System.ArgumentNullException(nameof(port));
            if (port.ParentNetworkElement != null)
                throw new System.ArgumentException("The port already belongs to an element");
        }

        private void OnPortAdded(SimNetworkPort port)
        {
            port.ParentNetworkElement = this;
            port.Factory = this.Factory;
            OnPortAttached(port);
        }

        /// <summary>
        /// Called after a port was added to <see cref="Ports"/>
        /// </summary>
        /// <param name="port">The new port</param>
        private protected virtual void OnPortAttached(SimNetworkPort port) { }

        /// <summary>
        /// Called before a port is removed from <see cref="Ports"/> (while it still has its connectors and instance)
        /// </summary>
        /// <param name="port">The port</param>
        private protected virtual void OnPortDetaching(SimNetworkPort port) { }

        private void OnPortRemoving(SimNetworkPort port)
        {
            OnPortDetaching(port);
            port.RemoveConnections();
            port.RemoveInstance();
            port.Factory = null;
            port.ParentNetworkElement = null;
        }

        #endregion

        #region Factory and Ids

        /// <inheritdoc />
        protected override void OnFactoryChanged(SimNetworkCollection newFactory, SimNetworkCollection oldFactory)
        {
            UpdateId(this, newFactory, oldFactory);
            foreach (var port in Ports)
                port.Factory = newFactory;
        }

        /// <summary>
        /// Frees the id of an object in the old project and hands it an id in the new project.
        /// A stored local id (from loading) is kept.
        /// </summary>
        /// <param name="obj">The object</param>
        /// <param name="newFactory">The new collection</param>
        /// <param name="oldFactory">The old collection</param>
        internal static void UpdateId(SimObjectNew obj, SimNetworkCollection newFactory, SimNetworkCollection oldFactory)
        {
            var oldProject = oldFactory?.ProjectData;
            if (oldProject != null)
                oldProject.IdGenerator.Remove(obj);

            var project = newFactory?.ProjectData;
            if (project != null)
            {
                if (obj.Id.LocalId == 0)
                    project.IdGenerator.NextId(obj, project.Owner);
                else
                    project.IdGenerator.Reserve(obj, new SimId(project.Owner, obj.Id.LocalId));
            }
        }

        /// <summary>
        /// Called by <see cref="SimInstancePlacementSimNetwork"/> when it is added to or removed from an instance:
        /// links the element with the instance placed on it
        /// </summary>
        /// <param name="oldInstance">The instance the placement belonged to</param>
        /// <param name="newInstance">The instance the placement belongs to now (null when removed)</param>
        internal virtual void OnInstancePlacementChanged(SimComponentInstance oldInstance, SimComponentInstance newInstance) { }

        /// <summary>
        /// Removes the component instances placed on this element and everything below it (called when the element is deleted)
        /// </summary>
        internal virtual void RemoveInstance()
        {
            foreach (var port in Ports)
                port.RemoveInstance();
        }

        #endregion
    }
}
