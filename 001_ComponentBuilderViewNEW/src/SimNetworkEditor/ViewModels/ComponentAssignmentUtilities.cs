using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels
{
    /// <summary>
    /// Names for new ports and port components, and the warnings shown before components are assigned to blocks or ports
    /// are added to blocks with a component
    /// </summary>
    public static class ComponentAssignmentUtilities
    {
        /// <summary>
        /// Finds a port name that no port of the element has. The name is the port name text as it stands, or the
        /// collision format with a counter when that name is taken
        /// </summary>
        /// <param name="element">The element the port is added to</param>
        /// <param name="type">The type of the new port</param>
        /// <returns>A free port name</returns>
        public static string FindAvailablePortName(BaseSimNetworkElement element, PortType type)
        {
            string format = type == PortType.Input ? Lang.CM_SIMNW_PORTNAME_FORMAT_IN : Lang.CM_SIMNW_PORTNAME_FORMAT_OUT;
            string collisionFormat = type == PortType.Input ? Lang.CM_SIMNW_PORTNAME_FORMAT_IN_COLLISION : Lang.CM_SIMNW_PORTNAME_FORMAT_OUT_COLLISION;

            var existingNames = element.Ports.Select(x => x.Name).ToList();
            return FindAvailableName(existingNames, format, collisionFormat);
        }

        /// <summary>
        /// Finds a name for a port component (a child component of type InPort or OutPort) that none of its sibling
        /// components has
        /// </summary>
        /// <param name="portComponent">The port component</param>
        /// <returns>A free name</returns>
        public static string FindAvailableNameForPortComponent(SimComponent portComponent)
        {
            bool isInput = portComponent.InstanceType.HasFlag(SimInstanceType.InPort);
            string format = isInput ? Lang.CM_SIMNW_PORTNAME_FORMAT_IN : Lang.CM_SIMNW_PORTNAME_FORMAT_OUT;
            string collisionFormat = isInput ? Lang.CM_SIMNW_PORTNAME_FORMAT_IN_COLLISION : Lang.CM_SIMNW_PORTNAME_FORMAT_OUT_COLLISION;

            var siblings = portComponent.Parent == null ? new List<SimComponent>() :
                portComponent.Parent.Components.Select(x => x.Component).Where(x => x != null && x != portComponent).ToList();

            return FindAvailableName(siblings.Select(x => x.Name).ToList(), format, collisionFormat);
        }

        private static string FindAvailableName(List<string> existingNames, string initialName, string collisionFormat)
        {
            string name = initialName;
            int collision = 1;
            while (existingNames.Contains(name))
            {
                name = string.Format(collisionFormat, collision);
                collision++;
            }
            return name;
        }

        /// <summary>
        /// Blocks with the same component share their port structure: a port added to one block is added to all other
        /// blocks with this component. Returns the warning telling which blocks are affected
        /// </summary>
        /// <param name="block">The block a port is added to</param>
        /// <returns>The warning, or an empty string when the block has no component or no other block has this component</returns>
        public static string AddingPortErrorMessage(SimNetworkBlock block)
        {
            if (block == null || block.ComponentInstance == null || block.ComponentInstance.Component == null)
                return "";

            var component = block.ComponentInstance.Component;
            var otherBlocks = BlocksOf(component).Where(x => x != block).ToList();
            if (otherBlocks.Count == 0)
                return "";

            var blocksInThis = otherBlocks.Where(x => x.ParentNetwork == block.ParentNetwork).ToList();
            var blocksElsewhere = otherBlocks.Where(x => x.ParentNetwork != block.ParentNetwork).ToList();
            var networksElsewhere = blocksElsewhere.Select(x => x.ParentNetwork).Distinct().ToList();

            string inThisNetwork = "";
            string elseWhere = "";
            if (blocksInThis.Count > 0)
                inThisNetwork = string.Format(Lang.SIMNW_ADDPORT_WARNING_EFFECTS_BLOCKSINTHIS, blocksInThis.Count);
            if (blocksElsewhere.Count > 0)
                elseWhere = string.Format(Lang.SIMNW_ADDPORT_WARNING_EFFECTS_BLOCKSELSEWHERE, blocksElsewhere.Count, networksElsewhere.Count);
            string comps = string.Format(Lang.SIMNW_ADDPORT_WARNING_EFFECTS_COMPEFFECTED, component.Name);

            return string.Format(Lang.SIMNW_ADDPORT_WARNING_EFFECTS, comps, inThisNetwork, elseWhere);
        }

        /// <summary>
        /// Checks what assigning a component to blocks changes: a component already assigned is replaced, ports are added to a
        /// block for port components it has no port for, and port components are added to the component for ports it has no
        /// port component for
        /// </summary>
        /// <param name="component">The component to assign</param>
        /// <param name="blocks">The blocks the component is assigned to</param>
        /// <returns>showWarning is True when the assignment changes more than the blocks' component, message tells what</returns>
        public static (bool showWarning, string message) CompAssignmentErrorMessage(SimComponent component, IEnumerable<SimNetworkBlock> blocks)
        {
            var portComponents = component.Components.Select(x => x.Component).Where(x => x != null).ToList();
            int componentInPorts = portComponents.Count(x => x.InstanceType.HasFlag(SimInstanceType.InPort));
            int componentOutPorts = portComponents.Count(x => x.InstanceType.HasFlag(SimInstanceType.OutPort));

            bool showWarning = false;
            string message = Lang.CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS_HEADER + Environment.NewLine;

            foreach (var block in blocks)
            {
                var lines = new List<string>();
                if (block.ComponentInstance != null && block.ComponentInstance.Component != component)
                    lines.Add(Lang.CM_SIMNW_ADDREPLACE_COMPONENT);

                int blockInPorts = block.Ports.Count(x => x.PortType == PortType.Input);
                int blockOutPorts = block.Ports.Count(x => x.PortType == PortType.Output);

                if (componentInPorts > blockInPorts)
                    lines.Add(string.Format(Lang.CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_INPORTS_ADD, componentInPorts - blockInPorts));
                if (componentOutPorts > blockOutPorts)
                    lines.Add(string.Format(Lang.CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_OUTPORTS_ADD, componentOutPorts - blockOutPorts));
                int newPortComponents = Math.Max(0, blockInPorts - componentInPorts) + Math.Max(0, blockOutPorts - componentOutPorts);
                if (newPortComponents > 0)
                    lines.Add(string.Format(Lang.CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_OUTPORTS_ADDCOMPONENT, newPortComponents));

                if (lines.Count > 0)
                {
                    showWarning = true;
                    message += string.Format(Lang.CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS, block.Name) + Environment.NewLine;
                    message += string.Join(Environment.NewLine, lines) + Environment.NewLine;
                }
            }

            message += Lang.CM_SIMNETWORK_COMPASINGEMNT_WARNING_NONMATCHIN_NUMBEROF_PORTS_FOOTER;
            return (showWarning, message);
        }

        private static IEnumerable<SimNetworkBlock> BlocksOf(SimComponent component)
        {
            return component.Instances.SelectMany(x => x.Placements).OfType<SimInstancePlacementSimNetwork>()
                .Select(x => x.NetworkElement).OfType<SimNetworkBlock>();
        }
    }
}
