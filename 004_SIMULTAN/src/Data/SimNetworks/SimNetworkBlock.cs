using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.SimNetworks
{
    /// <summary>
    /// A block of a <see cref="SimNetwork"/>. A component can be assigned to a block: the block then holds an instance
    /// of the component, and each of its ports holds an instance of a child component of it (one child per port,
    /// <see cref="SimInstanceType.InPort"/> or <see cref="SimInstanceType.OutPort"/>).
    /// </summary>
    public class SimNetworkBlock : BaseSimNetworkElement, IElementWithComponent
    {
        #region Properties

        /// <summary>
        /// The instance of the component assigned to this block, null when none is assigned.
        /// Setting it to an instance of a component places that instance on the block, its ports take the port
        /// structure of the component (see <see cref="AssignComponent"/>).
        /// </summary>
        public SimComponentInstance ComponentInstance
        {
            get { return componentInstance; }
            set
            {
                if (componentInstance != value)
                {
                    if (value == null)
                        RemoveComponentInstance(true);
                    else
                    {
                        if (value.Component == null)
                            throw new ArgumentException("The instance has to belong to a component");

                        RemoveComponentInstance(true);
                        value.Placements.Add(new SimInstancePlacementSimNetwork(this, SimInstanceType.SimulationNetworkBlock));
                    }
                }
            }
        }
        private SimComponentInstance componentInstance;

        /// <summary>
        /// True when the block is static: its ports take their positions from the position parameters of their components
        /// (see <see cref="ConvertToStatic"/>)
        /// </summary>
        public bool IsStatic
        {
            get { return isStatic; }
            internal set
            {
                if (isStatic != value)
                {
                    isStatic = value;
                    NotifyPropertyChanged(nameof(IsStatic));
                }
            }
        }
        private bool isStatic;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimNetworkBlock class
        /// </summary>
        /// <param name="name">The name of the block</param>
        /// <param name="position">The position of the block in the network editor</param>
        public SimNetworkBlock(string name, SimPoint position) : base(name, position) { }

        #endregion

        #region Components

        /// <summary>
        /// Assigns a component to the block: a new instance of it is placed on the block (an earlier assignment is removed),
        /// and each port gets an instance of a child component of the same port type (matched by name first).
        /// Ports without such a child get a new child component named after the port.
        /// </summary>
        /// <param name="component">The component. It must be part of a project.</param>
        /// <param name="instantiate">True when the component is used by no block yet: its port children follow the
        /// block's ports. False: the block takes the port structure of the component, ports are added for its port
        /// children the block has no port for.</param>
        public void AssignComponent(SimComponent component, bool instantiate)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));
            if (component.Factory == null)
                throw new ArgumentException("The component has to be part of a project");

            if (componentInstance != null)
                RemoveComponentInstance(true);

            var instance = new SimComponentInstance(new SimInstancePlacementSimNetwork(this, SimInstanceType.SimulationNetworkBlock));
            component.Instances.Add(instance);
            AttachInstance(instance, instantiate);
        }

        private void AttachInstance(SimComponentInstance instance, bool instantiate)
        {
            var component = instance.Component;
            componentInstance = instance;

            var usedChildren = new HashSet<SimComponent>();
            foreach (var port in Ports)
                AssignPortComponent(port, usedChildren);

            if (!instantiate)
            {
                foreach (var child in PortChildren(component).Where(x => !usedChildren.Contains(x)).ToList())
                {
                    // The new port takes the free child of its type and name (see OnPortAttached)
                    var port = new SimNetworkPort(child.InstanceType.HasFlag(SimInstanceType.InPort) ? PortType.Input : PortType.Output, child.Name);
                    port.Color = this.Color;
                    Ports.Add(port);
                }
            }

            NotifyPropertyChanged(nameof(ComponentInstance));
            ParentNetwork?.OnAssociationChanged(new BaseSimNetworkElement[] { this }.Concat(Ports));
        }

        /// <inheritdoc />
        internal override void OnInstancePlacementChanged(SimComponentInstance oldInstance, SimComponentInstance newInstance)
        {
            if (newInstance != null && componentInstance != newInstance)
            {
                // An instance of a component (not one being loaded) joins with the port structure of the component
                if (newInstance.Component != null)
                    AttachInstance(newInstance, false);
                else
                {
                    componentInstance = newInstance;
                    NotifyPropertyChanged(nameof(ComponentInstance));
                }
            }
            else if (newInstance == null && componentInstance == oldInstance)
            {
                componentInstance = null;
                NotifyPropertyChanged(nameof(ComponentInstance));
            }
        }

        /// <summary>
        /// Removes the placement of the instance on this block, and the instance from its component when no placement is left
        /// </summary>
        /// <param name="removePortInstances">When True, the instances on the ports are removed as well</param>
        public void RemoveComponentInstance(bool removePortInstances)
        {
            if (componentInstance == null)
                return;

            var instance = componentInstance;
            componentInstance = null;
            if (instance.Placements.Count > 1)
                instance.Placements.Remove(instance.Placements.OfType<SimInstancePlacementSimNetwork>().First(x => x.NetworkElement == this));
            else
                instance.Component?.Instances.Remove(instance);

            if (removePortInstances)
            {
                foreach (var port in Ports)
                    port.RemoveInstance();
            }

            NotifyPropertyChanged(nameof(ComponentInstance));
            ParentNetwork?.OnAssociationChanged(new BaseSimNetworkElement[] { this }.Concat(Ports));
        }

        /// <summary>
        /// Makes the block static: from now on its ports are positioned by the position parameters (reserved entries
        /// simnw_postn_x/y/z) of their components. Only possible when a component is assigned.
        /// </summary>
        public void ConvertToStatic()
        {
            if (componentInstance == null)
                throw new InvalidOperationException("Only a block with a component can be static");
            IsStatic = true;
        }

        /// <summary>
        /// A port added to a block with a component gets an instance of a free port child component. When a new child had
        /// to be created, the other blocks with this component get a port for it too (they share the port structure).
        /// </summary>
        /// <param name="port">The new port</param>
        private protected override void OnPortAttached(SimNetworkPort port)
        {
            if (componentInstance != null)
            {
                var used = new HashSet<SimComponent>(Ports.Where(x => x != port && x.ComponentInstance != null).Select(x => x.ComponentInstance.Component));
                AssignPortComponent(port, used);
            }
        }

        /// <summary>
        /// A port removed from a block with a component deletes its port child component, and the ports of the other blocks
        /// with this component that hold an instance of that child (they share the port structure).
        /// </summary>
        /// <param name="port">The port</param>
        private protected override void OnPortDetaching(SimNetworkPort port)
        {
            var portComponent = port.ComponentInstance?.Component;
            if (componentInstance == null || portComponent == null)
                return;

            var otherPorts = portComponent.Instances.SelectMany(x => x.Placements).OfType<SimInstancePlacementSimNetwork>()
                .Select(x => x.NetworkElement).OfType<SimNetworkPort>().Where(x => x != port).ToList();
            port.RemoveInstance();
            foreach (var other in otherPorts)
            {
                other.RemoveInstance();
                other.ParentNetworkElement?.Ports.Remove(other);
            }

            var entry = componentInstance.Component.Components.FirstOrDefault(x => x.Component == portComponent);
            if (entry != null)
                componentInstance.Component.Components.Remove(entry);
        }

        /// <inheritdoc />
        internal override void RemoveInstance()
        {
            RemoveComponentInstance(true);
            base.RemoveInstance();
        }

        private static IEnumerable<SimComponent> PortChildren(SimComponent component)
        {
            return component.Components.Where(x => x.Component != null &&
                (x.Component.InstanceType.HasFlag(SimInstanceType.InPort) || x.Component.InstanceType.HasFlag(SimInstanceType.OutPort)))
                .Select(x => x.Component);
        }

        /// <summary>
        /// Places an instance of a free port child component of the block's component on the port. When none is free, a child is
        /// created, and the other blocks with this component get a port for it.
        /// </summary>
        private void AssignPortComponent(SimNetworkPort port, HashSet<SimComponent> usedChildren)
        {
            var component = componentInstance.Component;
            var portType = port.PortType == PortType.Input ? SimInstanceType.InPort : SimInstanceType.OutPort;

            var free = PortChildren(component).Where(x => x.InstanceType.HasFlag(portType) && !usedChildren.Contains(x)).ToList();
            var child = free.FirstOrDefault(x => x.Name == port.Name) ?? free.FirstOrDefault();
            if (child == null)
            {
                child = new SimComponent { Name = port.Name, InstanceType = portType };
                var slotBase = SimDefaultSlotKeys.GetDefaultSlot(component.Factory.ProjectData.Taxonomies, SimDefaultSlotKeys.Undefined);
                child.Slots.Add(new SimTaxonomyEntryReference(slotBase));
                component.Components.Add(new SimChildComponentEntry(component.Components.FindAvailableSlot(slotBase), child));

                var otherBlocks = component.Instances.SelectMany(x => x.Placements).OfType<SimInstancePlacementSimNetwork>()
                    .Select(x => x.NetworkElement).OfType<SimNetworkBlock>().Where(x => x != this).ToList();
                foreach (var other in otherBlocks)
                    other.Ports.Add(new SimNetworkPort(port.PortType, port.Name) { Color = other.Color });
            }
            usedChildren.Add(child);

            port.RemoveInstance();
            var instance = new SimComponentInstance(new SimInstancePlacementSimNetwork(port, portType));
            child.Instances.Add(instance);
            port.ComponentInstance = instance;
        }

        #endregion

        #region Clone

        /// <summary>
        /// Copies the block with its ports into a network. When a component is assigned, a copy of the component is
        /// added to the project and assigned to the copy.
        /// </summary>
        /// <param name="parent">The network the copy is added to</param>
        /// <returns>The copy, and the ids of the original ports mapped to the ids of their copies</returns>
        public (SimNetworkBlock, Dictionary<SimId, SimId>) Clone(SimNetwork parent)
        {
            if (parent == null)
                throw new ArgumentNullException(nameof(parent));

            var portMap = new Dictionary<SimNetworkPort, SimNetworkPort>();
            var copy = CloneUnattached(portMap);
            parent.ContainedElements.Add(copy);
            CopyComponent(this, copy);

            return (copy, portMap.ToDictionary(x => x.Key.Id, x => x.Value.Id));
        }

        internal SimNetworkBlock CloneUnattached(Dictionary<SimNetworkPort, SimNetworkPort> portMap)
        {
            var copy = new SimNetworkBlock(Name, Position)
            {
                Description = Description,
                Width = Width,
                Height = Height,
                Color = Color,
            };
            copy.isStatic = isStatic;
            CopyPorts(this, copy, portMap);
            return copy;
        }

        internal static void CopyPorts(BaseSimNetworkElement original, BaseSimNetworkElement copy, Dictionary<SimNetworkPort, SimNetworkPort> portMap)
        {
            foreach (var port in original.Ports)
            {
                var portCopy = new SimNetworkPort(port.PortType, port.Name, port.Position)
                {
                    Description = port.Description,
                    Color = port.Color,
                };
                copy.Ports.Add(portCopy);
                portMap[port] = portCopy;
            }
        }

        /// <summary>
        /// Assigns a copy of the original's component to the copy of a block (after the copy was added to its network)
        /// </summary>
        internal static void CopyComponent(SimNetworkBlock original, SimNetworkBlock copy)
        {
            var component = original.ComponentInstance?.Component;
            var collection = component?.Factory;
            if (component == null || collection == null)
                return;

            var componentCopy = new SimComponent(component);
            collection.Add(componentCopy);

            copy.AssignComponent(componentCopy, true);
        }

        #endregion
    }
}
