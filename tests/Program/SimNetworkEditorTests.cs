using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace SIMULTAN.Tests.Program
{
    public class SimNetworkEditorTests
    {
        [Fact]
        public void PortNamesAreFoundAfterPortsWereRemoved()
        {
            var block = new SimNetworkBlock("block", new SimPoint(0, 0));
            void AddPort() => block.Ports.Add(new SimNetworkPort(PortType.Input, ComponentAssignmentUtilities.FindAvailablePortName(block, PortType.Input)));
            AddPort();
            Assert.Equal(Lang.CM_SIMNW_PORTNAME_FORMAT_IN, block.Ports[0].Name);
            AddPort();
            AddPort();
            var second = block.Ports[1];

            // Remove the first port and add one, then the second and add one: each search ends with a name no other port has
            var search = Task.Run(() =>
            {
                block.Ports.RemoveAt(0);
                AddPort();
                block.Ports.Remove(second);
                AddPort();
            });

            Assert.True(search.Wait(10000));
            Assert.Equal(3, block.Ports.Select(x => x.Name).Distinct().Count());
        }
    }
}
