/*
 * Builds one JSON document from a project's components and SimNetworks and writes it, indented, to
 * a file. Export passes all components and networks of the project to Write, while ExportNetworks
 * passes only the given networks plus the components placed in them. Write assembles a root object
 * with the owner's global id, a Components array and a SimNetworks array. Components, parameters,
 * networks, blocks and ports become nested JObjects. Links between objects (slots, referenced
 * components, connector ends, the components of blocks and ports) are written as local ids or
 * taxonomy keys, not as nested copies.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SIMULTAN.Serializer.JSON
{
    /// <summary>
    /// Exports the data of a project (components with their parameters, and SimNetworks) into a JSON file, for programs
    /// outside this one. Objects are identified by the local part of their id
    /// </summary>
    public static class JSONExporter
    {
        /// <summary>
        /// Exports all components and all SimNetworks of the project
        /// </summary>
        /// <param name="projectData">The project data</param>
        /// <param name="file">The JSON file (an existing file is replaced)</param>
        public static void Export(ProjectData projectData, FileInfo file)
        {
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));

            Write(projectData, projectData.Components, projectData.SimNetworks, file);
        }

        /// <summary>
        /// Exports SimNetworks together with the components placed in them
        /// </summary>
        /// <param name="projectData">The project data</param>
        /// <param name="networks">The networks</param>
        /// <param name="file">The JSON file (an existing file is replaced)</param>
        public static void ExportNetworks(ProjectData projectData, List<SimNetwork> networks, FileInfo file)
        {
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            if (networks == null)
                throw new ArgumentNullException(nameof(networks));

            // The result is a lazy Distinct query, so a component placed in several blocks or
            // ports is written once. It is only enumerated when Write builds the Components array.
            var components = NetworkExportComponents.PlacedComponents(networks);

            Write(projectData, components, networks, file);
        }

        private static void Write(ProjectData projectData, IEnumerable<SimComponent> components, IEnumerable<SimNetwork> networks, FileInfo file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            // A project without an owner gets Guid.Empty as ProjectId. The JArray constructors
            // enumerate their content at once, so every component and network is converted here,
            // before the file is opened.
            var root = new JObject(
                new JProperty("ProjectId", projectData.Owner != null ? projectData.Owner.GlobalID : Guid.Empty),
                new JProperty("Components", new JArray(components.Select(x => WriteComponent(x)))),
                new JProperty("SimNetworks", new JArray(networks.Select(x => WriteNetwork(x))))
                );

            // The file is opened only after the whole tree exists, so an exception during
            // conversion leaves an existing file unchanged. append = false truncates it.
            using (var writer = new StreamWriter(file.FullName, false))
            using (var jsonWriter = new JsonTextWriter(writer) { Formatting = Formatting.Indented })
            {
                root.WriteTo(jsonWriter);
            }
        }

        #region Components

        private static JObject WriteComponent(SimComponent component)
        {
            // Slots hold the key of each slot's taxonomy entry, or null when the slot has no
            // target. Child components are nested recursively, and entries without a component are
            // dropped. Referenced components appear only as local ids, and references without a
            // target are dropped.
            return new JObject(
                new JProperty("Id", component.Id.LocalId),
                new JProperty("Name", component.Name),
                new JProperty("Description", component.Description),
                new JProperty("Slots", new JArray(component.Slots.Select(x => x.Target?.Key))),
                new JProperty("Parameters", new JArray(component.Parameters.Select(x => WriteParameter(x)))),
                new JProperty("Components", new JArray(component.Components.Where(x => x.Component != null).Select(x => WriteComponent(x.Component)))),
                new JProperty("ReferencedComponents", new JArray(component.ReferencedComponents.Where(x => x.Target != null).Select(x => x.Target.Id.LocalId)))
                );
        }

        private static JObject WriteParameter(SimBaseParameter parameter)
        {
            // Name is the display name of the taxonomy entry in the invariant culture, or null
            // without an entry. Type is the runtime class name, for example SimDoubleParameter.
            var result = new JObject(
                new JProperty("Id", parameter.Id.LocalId),
                new JProperty("Name", parameter.NameTaxonomyEntry?.GetDisplayName(CultureInfo.InvariantCulture)),
                new JProperty("Type", parameter.GetType().Name),
                new JProperty("Value", ToToken(parameter.Value))
                );

            // Only double and integer parameters get a Unit property, so readers must treat it as
            // optional.
            switch (parameter)
            {
                case SimDoubleParameter doubleParameter:
                    result.Add("Unit", doubleParameter.Unit);
                    break;
                case SimIntegerParameter integerParameter:
                    result.Add("Unit", integerParameter.Unit);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps a parameter value to a JSON token. A taxonomy reference becomes the key of its
        /// target; numbers, booleans and strings stay typed.
        /// </summary>
        private static JToken ToToken(object value)
        {
            switch (value)
            {
                case null:
                    return JValue.CreateNull();
                case SimTaxonomyEntryReference reference:
                    return reference.Target?.Key;
                case double d:
                    // JSON has no NaN or infinity: they are written as text
                    return double.IsNaN(d) || double.IsInfinity(d) ? new JValue(d.ToString(CultureInfo.InvariantCulture)) : new JValue(d);
                case int _:
                case bool _:
                case string _:
                    return new JValue(value);
                default:
                    // Any other type falls back to its ToString text, so its original type is lost
                    // in the JSON.
                    return value.ToString();
            }
        }

        #endregion

        #region Networks

        private static JObject WriteNetwork(SimNetwork network)
        {
            // Blocks and subnetworks are split out of ContainedElements by type, and subnetworks
            // recurse through WriteNetwork. Connectors are written inline, with their source and
            // target given as port local ids.
            return new JObject(
                new JProperty("Id", network.Id.LocalId),
                new JProperty("Name", network.Name),
                new JProperty("Ports", new JArray(network.Ports.Select(x => WritePort(x)))),
                new JProperty("Blocks", new JArray(network.ContainedElements.OfType<SimNetworkBlock>().Select(x => WriteBlock(x)))),
                new JProperty("SubNetworks", new JArray(network.ContainedElements.OfType<SimNetwork>().Select(x => WriteNetwork(x)))),
                new JProperty("Connectors", new JArray(network.ContainedConnectors.Select(x => new JObject(
                    new JProperty("Id", x.Id.LocalId),
                    new JProperty("Source", x.Source.Id.LocalId),
                    new JProperty("Target", x.Target.Id.LocalId)))))
                );
        }

        private static JObject WriteBlock(SimNetworkBlock block)
        {
            // Block ports are written with the same shape as network ports.
            return new JObject(
                new JProperty("Id", block.Id.LocalId),
                new JProperty("Name", block.Name),
                new JProperty("Component", ComponentId(block.ComponentInstance)),
                new JProperty("Ports", new JArray(block.Ports.Select(x => WritePort(x))))
                );
        }

        private static JObject WritePort(SimNetworkPort port)
        {
            return new JObject(
                new JProperty("Id", port.Id.LocalId),
                new JProperty("Name", port.Name),
                new JProperty("PortType", port.PortType.ToString()),
                new JProperty("Component", ComponentId(port.ComponentInstance))
                );
        }

        private static JToken ComponentId(SimComponentInstance instance)
        {
            // Null when the element has no instance or the instance has no component.
            return instance?.Component != null ? new JValue(instance.Component.Id.LocalId) : JValue.CreateNull();
        }

        #endregion
    }
}
