/*
 * Builds a UML model from a project's components and SimNetworks as an XMI document and saves it
 * to a file. Both Export overloads only choose what goes in and pass it to Write: either the whole
 * project, or the given networks plus the components gathered by
 * NetworkExportComponents.PlacedComponents. Write puts each top-level item under a
 * packagedElement. WriteComponent and WriteNetwork then recurse, writing children as
 * nestedClassifier elements. Elements refer to each other by id strings made of a letter prefix
 * and a LocalId, so a definition and every reference to it must be built by the same id helper.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SIMULTAN.Serializer.XMI
{
    /// <summary>
    /// Exports the data of a project as UML model in an XMI file: components become classes (child components nested
    /// classes, parameters attributes), SimNetworks become classes whose blocks and subnetworks are nested classes,
    /// ports are UML ports and connectors UML connectors between them
    /// </summary>
    public static class XMIExporter
    {
        #region Names

        private static readonly XNamespace xmi = "http://www.omg.org/spec/XMI/20131001";
        private static readonly XNamespace uml = "http://www.omg.org/spec/UML/20131001";

        /// <summary>
        /// Qualified with the xmi namespace, so the saved attributes read xmi:id and xmi:type,
        /// while the UML attributes below, such as name, stay unqualified.
        /// </summary>
        private static readonly XName idAttribute = xmi + "id";
        private static readonly XName typeAttribute = xmi + "type";
        private const string NameAttribute = "name";

        #endregion

        /// <summary>
        /// Exports all components and all SimNetworks of the project
        /// </summary>
        /// <param name="projectData">The project data</param>
        /// <param name="file">The XMI file (an existing file is replaced)</param>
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
        /// <param name="file">The XMI file (an existing file is replaced)</param>
        public static void Export(ProjectData projectData, List<SimNetwork> networks, FileInfo file)
        {
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            if (networks == null)
                throw new ArgumentNullException(nameof(networks));

            // Only these components become top-level classes, so component ids referenced by
            // blocks and ports in the networks can match classes in the same file.
            var components = NetworkExportComponents.PlacedComponents(networks);

            Write(projectData, components, networks, file);
        }

        private static void Write(ProjectData projectData, IEnumerable<SimComponent> components, IEnumerable<SimNetwork> networks, FileInfo file)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));

            // The model id "model" is fixed. The model name falls back to empty when the project
            // has no owner.
            var model = new XElement(uml + "Model",
                new XAttribute(idAttribute, "model"),
                new XAttribute(NameAttribute, projectData.Owner?.Name ?? string.Empty),
                components.Select(x => WriteComponent(x, "packagedElement")),
                networks.Select(x => WriteNetwork(x, "packagedElement")));

            // Declaring the xmlns attributes makes the saved document use the xmi: and uml:
            // prefixes instead of generated ones.
            var document = new XDocument(new XElement(xmi + "XMI",
                new XAttribute(XNamespace.Xmlns + "xmi", xmi),
                new XAttribute(XNamespace.Xmlns + "uml", uml),
                model));
            document.Save(file.FullName);
        }

        #region Components

        private static XElement WriteComponent(SimComponent component, string elementName)
        {
            // Child slots without a component are skipped. Each child component is written as a
            // nestedClassifier inside its parent, so a tree of components becomes nested classes.
            return new XElement(elementName,
                new XAttribute(typeAttribute, "uml:Class"),
                new XAttribute(idAttribute, ComponentId(component)),
                new XAttribute(NameAttribute, component.Name ?? string.Empty),
                component.Parameters.Select(x => WriteParameter(x)),
                component.Components.Where(x => x.Component != null).Select(x => WriteComponent(x.Component, "nestedClassifier")));
        }

        private static XElement WriteParameter(SimBaseParameter parameter)
        {
            // The property gets the id "P" plus the parameter's LocalId and its default value gets
            // "V" plus the same number. For LocalId 12 that gives "P12" and "V12", so the two
            // never collide.
            return new XElement("ownedAttribute",
                new XAttribute(typeAttribute, "uml:Property"),
                new XAttribute(idAttribute, "P" + parameter.Id.LocalId.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(NameAttribute, parameter.NameTaxonomyEntry?.GetDisplayName(CultureInfo.InvariantCulture) ?? string.Empty),
                new XElement("defaultValue",
                    new XAttribute(typeAttribute, "uml:LiteralString"),
                    new XAttribute(idAttribute, "V" + parameter.Id.LocalId.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute("value", ValueText(parameter.Value))));
        }

        private static string ValueText(object value)
        {
            // The order of the cases matters: null is handled first, and a taxonomy reference must
            // be matched before the general IFormattable case.
            switch (value)
            {
                case null:
                    return string.Empty;
                case SimTaxonomyEntryReference reference:
                    // A reference is written as the key of its target entry, or empty when it has
                    // no target.
                    return reference.Target?.Key ?? string.Empty;
                case IFormattable formattable:
                    // Invariant culture keeps numbers culture-neutral, so 1.5 is written as "1.5"
                    // on any machine.
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        private static string ComponentId(SimComponent component)
        {
            // The "C" prefix keeps component ids apart from the "N" ids of network elements and
            // ports, even when their LocalIds are equal.
            return "C" + component.Id.LocalId.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Networks

        private static XElement WriteNetwork(SimNetwork network, string elementName)
        {
            return new XElement(elementName,
                new XAttribute(typeAttribute, "uml:Class"),
                new XAttribute(idAttribute, ElementId(network)),
                new XAttribute(NameAttribute, network.Name ?? string.Empty),
                network.Ports.Select(x => WritePort(x)),
                network.ContainedElements.Select(x => x is SimNetwork subNetwork ? WriteNetwork(subNetwork, "nestedClassifier") : WriteBlock(x)),
                network.ContainedConnectors.Select(x => new XElement("ownedConnector",
                    new XAttribute(typeAttribute, "uml:Connector"),
                    new XAttribute(idAttribute, "K" + x.Id.LocalId.ToString(CultureInfo.InvariantCulture)),
                    new XAttribute(NameAttribute, x.Name ?? string.Empty),
                    WriteConnectorEnd(x, x.Source, "S"),
                    WriteConnectorEnd(x, x.Target, "T"))));
        }

        private static XElement WriteConnectorEnd(SimNetworkConnector connector, SimNetworkPort port, string suffix)
        {
            return new XElement("end",
                new XAttribute(typeAttribute, "uml:ConnectorEnd"),
                new XAttribute(idAttribute, "K" + connector.Id.LocalId.ToString(CultureInfo.InvariantCulture) + suffix),
                new XAttribute("role", ElementId(port)));
        }

        private static XElement WriteBlock(BaseSimNetworkElement block)
        {
            // Only elements that implement IElementWithComponent and have a component instance can
            // get a generalization.
            var component = (block as IElementWithComponent)?.ComponentInstance?.Component;
            return new XElement("nestedClassifier",
                new XAttribute(typeAttribute, "uml:Class"),
                new XAttribute(idAttribute, ElementId(block)),
                new XAttribute(NameAttribute, block.Name ?? string.Empty),
                component != null ? new XElement("generalization",
                    new XAttribute(typeAttribute, "uml:Generalization"),
                    new XAttribute(idAttribute, ElementId(block) + "G"),
                    new XAttribute("general", ComponentId(component))) : null,
                block.Ports.Select(x => WritePort(x)));
        }

        private static XElement WritePort(SimNetworkPort port)
        {
            var component = port.ComponentInstance?.Component;
            return new XElement("ownedAttribute",
                new XAttribute(typeAttribute, "uml:Port"),
                new XAttribute(idAttribute, ElementId(port)),
                new XAttribute(NameAttribute, port.Name ?? string.Empty),
                new XAttribute("isConjugated", port.PortType == PortType.Input ? "true" : "false"),
                component != null ? new XAttribute("type", ComponentId(component)) : null);
        }

        private static string ElementId(BaseSimNetworkElement element)
        {
            // Blocks, subnetworks and ports all share this "N" prefix, so their LocalIds must
            // differ for the ids to stay unique.
            return "N" + element.Id.LocalId.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
