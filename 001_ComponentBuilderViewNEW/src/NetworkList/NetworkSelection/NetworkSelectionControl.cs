using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.NetworkList.NetworkSelection
{
    /// <summary>
    /// Control for choosing a <see cref="SimFlowNetwork"/>
    /// </summary>
    public class NetworkSelectionControl : Control, INotifyPropertyChanged
    {
        #region Dependency Properties

        /// <summary>
        /// Backing dependency property for <see cref="SelectedNetwork"/>
        /// </summary>
        public static readonly DependencyProperty SelectedNetworkProperty =
            DependencyProperty.Register("SelectedNetwork", typeof(SimFlowNetwork), typeof(NetworkSelectionControl), new PropertyMetadata(SelectedNetwork_Changed));
        /// <summary>
        /// The currently selected network. Is updated when the user selects one in the selection dialog
        /// </summary>
        public SimFlowNetwork SelectedNetwork
        {
            get { return (SimFlowNetwork)GetValue(SelectedNetworkProperty); }
            // Because this goes through SetValue, WPF runs SelectedNetwork_Changed when the value
            // actually changes, which refreshes NetworkState, NetworkName and HasNetwork.
            set { SetValue(SelectedNetworkProperty, value); }
        }
        /// <summary>
        /// Called when the selected network changes.
        /// Will create a <see cref="NetworkGeometryState"/>, which is used to display if the geometry for the network exists.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void SelectedNetwork_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered on this type, so d is always this control or a subclass
            // of it.
            var sender = d as NetworkSelectionControl;
            if (sender.SelectedNetwork != null && sender.ServicesProvider != null)
            {
                // The geometry file is looked up by the network's IndexOfGeometricRepFile in the
                // asset manager of the current project.
                var mainVM = sender.ServicesProvider.GetService<MainWindowVM>();
                var entry = (mainVM.ProjectData as ProjectData).AssetManager.GetResource(sender.SelectedNetwork.IndexOfGeometricRepFile);
                // The geometry counts as present only when an asset entry is found and that entry
                // reports Exists. A missing entry and a missing file both give false.
                sender.NetworkState = new NetworkGeometryState(sender.SelectedNetwork, entry is not null && entry.Exists);
            }
            else
                sender.NetworkState = null;

            // NetworkName and HasNetwork are computed from SelectedNetwork and are not dependency
            // properties, so bindings refresh only when they are announced here.
            sender.NotifyPropertyChanged(nameof(NetworkName));
            sender.NotifyPropertyChanged(nameof(HasNetwork));
        }

        /// <summary>
        /// Backing dependency property for <see cref="ServicesProvider"/>
        /// </summary>
        public static readonly DependencyProperty ServicesProviderProperty =
            DependencyProperty.Register("ServicesProvider", typeof(IServicesProvider), typeof(NetworkSelectionControl));
        /// <summary>
        /// The services provider
        /// </summary>
        public IServicesProvider ServicesProvider
        {
            get { return (IServicesProvider)GetValue(ServicesProviderProperty); }
            set { SetValue(ServicesProviderProperty, value); }
        }

        /// <summary>
        /// The name of the currently selected network
        /// </summary>
        public string NetworkName => SelectedNetwork != null ? SelectedNetwork.Name : string.Empty;
        /// <summary>
        /// Holds the information about the geometric representation of the network <see cref="SelectedNetwork"/>
        /// </summary>
        private NetworkGeometryState networkState;
        /// <summary>
        /// Holds the information about the geometric representation of the network <see cref="SelectedNetwork"/>
        /// </summary>
        public NetworkGeometryState NetworkState { get => networkState; private set { networkState = value; NotifyPropertyChanged(nameof(NetworkState)); } }

        /// <summary>
        /// True, if a network is selected
        /// </summary>
        public bool HasNetwork => SelectedNetwork != null;

        /// <summary>
        /// Command for selecting a new network
        /// </summary>
        public ICommand PickCommand { get; }

        #endregion

        #region Events

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="property">The name of the changed property</param>
        protected void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="NetworkSelectionControl"/>
        /// </summary>
        public NetworkSelectionControl()
        {
            // The command parameter is ignored.
            this.PickCommand = new LCommand(x => this.OnPickCommand());
        }

        /// <summary>
        /// Called when the user clicks on the button. Opens the selection dialog
        /// </summary>
        private void OnPickCommand()
        {
            // Without a services provider the command does nothing.
            if (this.ServicesProvider != null)
            {
                // GetWindow returns null while the control is not hosted in a window, so the owner
                // may be null.
                var owner = Window.GetWindow(this);
                // The current selection is passed in as the starting value of the dialog.
                var network = this.ServicesProvider.GetService<INetworkSelectionService>().SelectNetwork(null, this.SelectedNetwork, owner);
                // A null result leaves the existing selection unchanged.
                if (network != null)
                    this.SelectedNetwork = network;
            }
        }
    }
}
