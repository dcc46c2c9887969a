/*
 * Navigates to a SimNetwork element. It opens the editor widget for the network that contains the
 * element, or activates the one already open, and then selects the element there. The main
 * window's loading flag is set for the duration of the jump.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.SimNetworkEditor;
using SIMULTAN.Data;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Services;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Used to navigate to <see cref="ISimNetworkElement"/>s
    /// </summary>
    internal class JumpToSimNetworkElementService : IJumpToSimNetworkElementService
    {
        private MainWindowVM mainWindowVM;

        public JumpToSimNetworkElementService(MainWindowVM mainWindowVM)
        {
            this.mainWindowVM = mainWindowVM;
        }

        public void JumpTo(ISimNetworkElement networkElement, bool additive = false)
        {
            mainWindowVM.IsLoading = true;
            var id = GetId(networkElement);
            var idLocation = id != null ? id.Value.Location : null;

            var editorService = mainWindowVM.ServiceProvider.GetService<IEditorWidgetService>();

            // Find the document
            SimNetworkEditorWidgetVM document = null;

            var network = GetParentNetwork(networkElement);
            // The parent network is the key in the editor widget service, so jumps to different
            // elements of the same network reuse one editor.
            document = editorService.Find(GetParentNetwork(networkElement)) as SimNetworkEditorWidgetVM;
            if (document == null)
            {
                document = new SimNetworkEditorWidgetVM(this.mainWindowVM.ServiceProvider, network, mainWindowVM);
                editorService.Open(network, document);
            }
            else
            {
                // An editor that is already open is activated and focused, and the main window is
                // brought to the front, before the element is selected.
                document.IsActive = true;
                document.IsFocused = true;
                ((MainWindow)document.MainWindowVM.Window).Activate();
            }

            document.SelectElement(networkElement, additive);
            mainWindowVM.IsLoading = false;
        }

        /// <summary>
        /// Each case returns the element's ParentNetwork, so a network maps to the network that
        /// encloses it, not to itself. Any other element type gives null.
        /// </summary>
        private SimNetwork GetParentNetwork(ISimNetworkElement networkElement)
        {
            switch (networkElement)
            {
                case SimNetworkBlock block: return block.ParentNetwork;
                case SimNetworkPort port: return port.ParentNetwork;
                case SimNetwork netwok: return netwok.ParentNetwork;
                case SimNetworkConnector connector: return connector.ParentNetwork;
            }
            return null;
        }

        /// <summary>
        /// Only elements deriving from SimObjectNew carry an id; all others give null.
        /// </summary>
        private SimId? GetId(ISimNetworkElement networkElement)
        {
            if (networkElement is SimObjectNew simObject)
                return simObject.Id;
            else
                return null;
        }
    }
}
