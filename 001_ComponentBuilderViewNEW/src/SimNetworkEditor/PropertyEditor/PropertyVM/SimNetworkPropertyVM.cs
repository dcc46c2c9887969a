using SIMULTAN;
using SIMULTAN.Data;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM
{
    /// <summary>
    /// Property accessor for <see cref="SimNetwork"/>
    /// </summary>
    public class SimNetworkPropertyVM : BaseSimNetworkPropertyVM
    {
        /// <summary>
        /// Maps a model property name to the view-model properties that depend on it; a change to
        /// the network's Position raises both X and Y.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { "Name", new List<string>() { "Name" } },
            { "Position", new List<string>() { "X", "Y" } },
        };

        private SimNetwork network;

        /// <summary>
        /// Gets or sets the command that adds an in-port to the <see cref="SimNetwork"/>
        /// </summary>
        [Browsable(false)]
        public ICommand AddInPortCommand { get; set; }
        /// <summary>
        /// Gets or sets the command that adds an out-port to the <see cref="SimNetwork"/>
        /// </summary>
        [Browsable(false)]
        public ICommand AddOutPortCommand { get; set; }

        /// <summary>
        /// Gets or sets the color of the network element
        /// </summary>
        [DisplayName("GEO_PROP_COLOR")]
        [LogicalSortKey("B", "A")]
        [Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL")]
        public Color Color
        {
            get { return this.network.Color.ToColor(); }
            set
            {
                // Ports still sharing the old network colour follow the new one, while ports given
                // their own colour keep it. This must run before the network colour is replaced,
                // or the comparison would match nothing.
                foreach (var port in this.network.Ports)
                    if (port.Color == this.network.Color) port.Color = value.ToSimColor();
                this.network.Color = value.ToSimColor();
            }
        }

        /// <summary>
        /// Gets or sets the name of the <see cref="SimNetwork"/>
        /// </summary>
        [DisplayName("CM_INSTANCEVIEWER_PROPS_NAME")]
        [LogicalSortKey("A", "A")]
        [Category("CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE")]
        public string Name
        {
            get { return this.network.Name; }
            set { this.network.Name = value; }
        }

        /// <summary>
        /// Gets the id of the <see cref="SimNetwork"/>
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_NETWORK_PROPERTY_ID")]
        [LogicalSortKey("A", "A")]
        [Category("CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE")]
        public string ID
        {
            get { return network.Id.LocalId.ToString(); }
            private set { }
        }

        /// <summary>
        /// Gets or sets the x-position of the <see cref="SimNetwork"/>
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_POSITIONX")]
        [LogicalSortKey("A", "A")]
        [Category("CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE")]
        public double X
        {
            get { return this.network.Position.X; }
            // SimPoint is rebuilt rather than mutated, so the network sees a new Position and
            // raises its change notification.
            set { this.network.Position = new SimPoint(value, this.network.Position.Y); }
        }

        /// <summary>
        /// Gets or sets the y-position of the <see cref="SimNetwork"/>
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_POSITIONY")]
        [LogicalSortKey("A", "A")]
        [Category("CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE")]
        public double Y
        {
            get { return this.network.Position.Y; }
            set { this.network.Position = new SimPoint(this.network.Position.X, value); }
        }

        //Width and height are only displayed but not set because position and size are not separated atm
        /// <summary>
        /// Gets the height of the <see cref="SimNetwork"/>
        /// </summary>
        [DisplayName("CM_PROP_HEIGHT")]
        [LogicalSortKey("A", "A")]
        [Category("CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE")]
        public double Height
        {
            get { return this.network.Height; }
        }

        /// <summary>
        /// Gets the width of the <see cref="SimNetwork"/>
        /// </summary>
        [DisplayName("CM_PROP_WIDTH")]
        [LogicalSortKey("A", "A")]
        [Category("CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE")]
        public double Width
        {
            get { return this.network.Width; }
        }

        /// <summary>
        /// Gets the ports of the <see cref="SimNetwork"/>
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PORT_TITLE")]
        [Category("CM_SIMNETWEDITOR_SUBNW_PROPERTY_TITLE")]
        [LogicalSortKey("J", "A")]
        [EditorTemplate("BlockPortsEditor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/SimNetworkEditor/PropertyEditor/PropertyEditorTemplates.xaml")]
        public PropertyEditorPortsListVM Ports { get; }

        /// <summary>
        /// Creates a new <see cref="SimNetworkPropertyVM"/>
        /// </summary>
        public SimNetworkPropertyVM(SimNetwork network, SimNetworkEditorWidgetVM editor) : base(editor, network)
        {
            this.network = network;
            this.Ports = new PropertyEditorPortsListVM(network, editor);
            this.AddInPortCommand = new LCommand((x) => OnAddInPortCommand(), (x) => true);
            this.AddOutPortCommand = new LCommand((x) => OnAddOutPortCommand(), (x) => true);
            // Unsubscribed in Dispose; without that the network would keep this view model alive.
            this.network.PropertyChanged += NetworkElement_PropertyChanged;
        }

        private void NetworkElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Model properties without an entry are ignored, so only Name and Position reach the
            // property editor.
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                foreach (var switchProperty in propertyTranslation[e.PropertyName])
                    NotifyPropertyChanged(switchProperty);
            }
        }

        private void OnAddInPortCommand()
        {
            var port = new SimNetworkPort(PortType.Input, FindAvailablePortName(Lang.CM_SIMNW_PORTNAME_FORMAT_IN, Lang.CM_SIMNW_PORTNAME_FORMAT_IN_COLLISION));
            port.Color = this.network.Color;
            this.network.Ports.Add(port);
        }

        private void OnAddOutPortCommand()
        {
            var port = new SimNetworkPort(PortType.Output, FindAvailablePortName(Lang.CM_SIMNW_PORTNAME_FORMAT_OUT, Lang.CM_SIMNW_PORTNAME_FORMAT_OUT_COLLISION));
            port.Color = this.network.Color;
            this.network.Ports.Add(port);
        }

        /// <summary>
        /// Returns initialName when no port uses it; otherwise tries the collision format with 1,
        /// 2, 3... until the name is unused. With a null collision format the initial name is
        /// returned even if it is taken.
        /// </summary>
        private string FindAvailablePortName(string initialName, string collisionNameFormat)
        {
            string newName = initialName;
            if (collisionNameFormat != null)
            {
                int i = 1;
                while (this.network.Ports.Any(x => x.Name == newName))
                {
                    # pragma warning disable CA1863 // Cannot use CompositeFormat here, as the name format is provided dynamically by the SIMTNAN.Lang
                    // The format is expected to hold a {0} placeholder; one without it yields the
                    // same name every pass and the loop never ends.
                    newName = string.Format(collisionNameFormat, i);
                    # pragma warning restore CA1863
                    i++;
                }
            }

            return newName;
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Guards against unsubscribing and disposing Ports twice when Dispose runs more than
            // once.
            if (!base.IsDisposed)
            {
                this.network.PropertyChanged -= NetworkElement_PropertyChanged;
                Ports.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
