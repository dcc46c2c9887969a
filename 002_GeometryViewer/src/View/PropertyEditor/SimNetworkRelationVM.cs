/*
 * View models for the network relations shown in the property editor. BaseSimNetworkRelationVM and
 * DifferentRelationsVM carry no members. SimNetworkRelationVM wraps one network element and picks
 * its icon and name by testing the element's runtime type. Its command asks the jump-to service to
 * navigate to that element.
 */
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using System.Windows;

namespace GeometryViewer.View.PropertyEditor
{
    /// <summary>
    /// Base class for all SimNetworkRelations
    /// </summary>
    public class BaseSimNetworkRelationVM
    {
    }

    /// <summary>
    /// Warning for different relation types
    /// </summary>
    public class DifferentRelationsVM : BaseSimNetworkRelationVM
    { }

    public class SimNetworkRelationVM : BaseSimNetworkRelationVM
    {
        public System.Windows.Input.ICommand JumpToNetworkElementCommand { get; }

        public ISimNetworkElement NetworkElement { get; }

        public MainWindowVM MainWindowVM { get; }

        public object DisplayIcon
        {
            get
            {
                return XamlImg.GetXamlIcon(IconKey, new Size(16, 16));
            }
        }
        /// <summary>
        /// The type tests run in order block, port, connector, with a generic network icon for
        /// anything else; a port whose PortType is not Input, for example Output, gets the
        /// outgoing-port icon.
        /// </summary>
        private string IconKey
        {
            get
            {
                if (NetworkElement is SimNetworkBlock)
                {
                    return "instancetype_simnw_simnwblock";
                }
                else if (NetworkElement is SimNetworkPort p)
                {
                    if (p.PortType == PortType.Input) { return "instancetype_simnw_portin"; }
                    else { return "instancetype_simnw_portout"; }
                }
                else if (NetworkElement is SimNetworkConnector)
                {
                    return "instancetype_simnw_connector";
                }

                return "instancetype_simnw_icon";
            }
        }

        public string DisplayName
        {
            get
            {
                // Each of the four handled element types supplies its own Name; any other element
                // type yields null.
                if (NetworkElement is SimNetworkBlock b) { return b.Name; }
                else if (NetworkElement is SimNetworkPort p) { return p.Name; }
                else if (NetworkElement is SimNetworkConnector c) { return c.Name; }
                else if (NetworkElement is SimNetwork n) { return n.Name; }

                return null;
            }
        }

        public SimNetworkRelationVM(ISimNetworkElement networkElement, MainWindowVM mainWindow)
        {
            this.NetworkElement = networkElement;
            this.MainWindowVM = mainWindow;

            // CanExecute always returns true; a null element is handled inside the handler, which
            // then does nothing.
            this.JumpToNetworkElementCommand = new LCommand((x) => OnJumpToNetworkElementCommand(), (x) => true);
        }

        private void OnJumpToNetworkElementCommand()
        {
            // The service is resolved from the main window's service provider on each execution,
            // and JumpTo is called with false as its second argument.
            var jumper = this.MainWindowVM.ServiceProvider.GetService<IJumpToSimNetworkElementService>();
            if (this.NetworkElement != null)
            {
                jumper.JumpTo(this.NetworkElement, false);
            }
        }
    }
}
