using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Utils;
using System.ComponentModel;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM
{
    /// <summary>
    /// View Model of the Connector element of the SimNetwork PropertyEditor
    /// </summary>
    internal class SimNetworkConnectorPropertyVM:BaseSimNetworkPropertyVM
    {
        private SimNetworkConnector Connector;
        /// <summary>
        /// Constructs a new view model of the Connector element
        /// </summary>
        /// <param name="connector">The connector which is contained by this editor</param>
        /// <param name="editorVM">The SimNetworkEditor by which this view modell is contained</param>
        public SimNetworkConnectorPropertyVM( SimNetworkConnector connector, SimNetworkEditorWidgetVM editorVM) : base(editorVM, connector)
        {
            this.Connector = connector;
        }

        /// <summary>
        /// The Color of the Selected Connector
        /// </summary>
        [DisplayName("GEO_PROP_COLOR"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL"), LogicalSortKey("B", "A")]
        public System.Windows.Media.Color Color
        {
            get => this.Connector.Color.ToColor();
            set
            {
                // The connector and both its end ports take the colour. The ports are set
                // directly, so other connectors attached to those ports keep their colour.
                Connector.Color = value.ToSimColor();
                Connector.Source.Color = value.ToSimColor();
                Connector.Target.Color = value.ToSimColor();
            }
        }

        /// <summary>
        /// The port the Selected Connector starts at (only displayed)
        /// </summary>
        [DisplayName("CM_PROP_SOURCE"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL"), LogicalSortKey("B", "A")]
        [EditorTemplate("EditorTemplate_String_Multiline")]
        public string Source
        {
            // Shown as the parent name and port name on two lines. "-" stands for a port with no
            // parent, and an empty value means no source at all.
            get => this.Connector.Source == null ? null : (this.Connector.Source.ParentNetworkElement == null ? "-" : this.Connector.Source.ParentNetworkElement.Name) + "\n" + this.Connector.Source.Name;
        }

        /// <summary>
        /// The port the Selected Connector ends at (only displayed)
        /// </summary>
        [DisplayName("CM_PROP_TARGET"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL"), LogicalSortKey("B", "A")]
        [EditorTemplate("EditorTemplate_String_Multiline")]
        public string Target
        {
            get => this.Connector.Target == null ? null : (this.Connector.Target.ParentNetworkElement == null ? "-" : this.Connector.Target.ParentNetworkElement.Name) + "\n" + this.Connector.Target.Name;
        }

        /// <summary>
        /// The Name of the Selected Connector
        /// </summary>
        [DisplayName("CM_INSTANCEVIEWER_PROPS_NAME"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        public string Name
        {
            get => this.Connector.Name;
            set => this.Connector.Name = value;
        }
        /// <summary>
        /// The ID of the Selected Connector
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_ID"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        public string ID
        {
            // Only the local part of the id is shown. The empty private setter discards writes.
            get => this.Connector.Id.LocalId.ToString();
            private set { }
        }
    }
}
