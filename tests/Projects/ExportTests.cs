/*
 * Checks that the JSON and XMI exporters write a small project with its values and its cross
 * references. Each test builds fresh data through SmallProject and writes to one temporary file,
 * which Dispose removes. The project has one component with a power parameter, a second component
 * that no block uses, and a network whose only block is bound to the first component.
 */
using Newtonsoft.Json.Linq;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.JSON;
using SIMULTAN.Serializer.XMI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace SIMULTAN.Tests.Projects
{
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// The name is unique for each instance, and xUnit creates a new instance for every test,
        /// so each test writes its own file.
        /// </summary>
        private readonly FileInfo file = new FileInfo(Path.Combine(Path.GetTempPath(), "export_" + Guid.NewGuid().ToString("N")));

        public void Dispose()
        {
            if (file.Exists)
                file.Delete();
        }

        /// <summary>
        /// The "Unused" component is placed on no block, which lets the network export be checked
        /// for leaving it out.
        /// </summary>
        private static (ProjectData data, SimComponent component, SimNetwork network) SmallProject()
        {
            var data = new ExtendedProjectData(null, null);
            var component = new SimComponent() { Name = "Pump" };
            component.Parameters.Add(new SimDoubleParameter("Power", "W", 1500.0));
            data.Components.Add(component);
            data.Components.Add(new SimComponent() { Name = "Unused" });

            var network = new SimNetwork("Loop");
            data.SimNetworks.Add(network);
            var block = new SimNetworkBlock("PumpBlock", new SimPoint(0, 0));
            network.ContainedElements.Add(block);
            // Binding the component to the block is what gives the exports a block-to-component
            // reference to write.
            block.AssignComponent(component, true);
            return (data, component, network);
        }

        [Fact]
        public void JSONExportHoldsComponentsAndNetworks()
        {
            var (data, component, network) = SmallProject();

            JSONExporter.Export(data, file);
            var root = JObject.Parse(File.ReadAllText(file.FullName));
            var pump = root["Components"].Single(x => (string)x["Name"] == "Pump");
            Assert.Equal(1500.0, (double)pump["Parameters"].Single()["Value"]);
            Assert.Equal("W", (string)pump["Parameters"].Single()["Unit"]);
            // The block holds the component's local id as a number, not a copy of the component.
            Assert.Equal(component.Id.LocalId, (long)root["SimNetworks"].Single()["Blocks"].Single()["Component"]);

            // A network export holds only the components placed in the networks
            JSONExporter.ExportNetworks(data, new List<SimNetwork> { network }, file);
            // ExportNetworks overwrote the same file, so it is parsed again before the next check.
            root = JObject.Parse(File.ReadAllText(file.FullName));
            // Only "Pump" remains, so a component is written only when a block in the given
            // networks uses it.
            Assert.Equal(new[] { "Pump" }, root["Components"].Select(x => (string)x["Name"]));
        }

        [Fact]
        public void XMIExportHoldsComponentsAndNetworks()
        {
            var (data, component, network) = SmallProject();

            XMIExporter.Export(data, new List<SimNetwork> { network }, file);
            // The test expects the root to have exactly one child, the model, whose
            // packagedElement children come in order: component class, then network class.
            var model = XDocument.Load(file.FullName).Root.Elements().Single();
            var classes = model.Elements("packagedElement").ToList();
            Assert.Equal(new[] { "Pump", "Loop" }, classes.Select(x => (string)x.Attribute("name")));
            // The double 1500.0 is written as "1500", with no decimal part.
            Assert.Equal("1500", (string)classes[0].Element("ownedAttribute").Element("defaultValue").Attribute("value"));
            var block = classes[1].Element("nestedClassifier");
            // The block is a nested classifier of the network class, and its generalization points
            // at the component class's XMI id, so the block-to-component binding is written as
            // inheritance.
            Assert.Equal((string)classes[0].Attribute(XName.Get("id", "http://www.omg.org/spec/XMI/20131001")),
                (string)block.Element("generalization").Attribute("general"));
        }
    }
}
