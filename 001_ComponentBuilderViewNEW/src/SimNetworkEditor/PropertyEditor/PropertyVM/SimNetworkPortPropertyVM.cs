using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Utils;
using System.ComponentModel;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM
{
    /// <summary>
    /// The View Model of the Port element of the SimNetworkEditor
    /// </summary>
    public class SimNetworkPortPropertyVM:BaseSimNetworkPropertyVM
    {
        private SimNetworkPort port;
        /// <summary>
        /// Constructs a new view model of the given Port and Editor
        /// </summary>
        /// <param name="port">Is the Port which is contained by this view model</param>
        /// <param name="editor">Is the view model of the SimNetworkEditor in which the new view model is contained</param>
        public SimNetworkPortPropertyVM(SimNetworkPort port, SimNetworkEditorWidgetVM editor) : base(editor,port)
        {
            this.port = port;
            // This components list is owned by this view model and disposed in Dispose.
            this.Components = new AssignedComponentListVM(port, editor.ServiceProvider);
        }
        /// <summary>
        /// The Name of the port
        /// </summary>
        [DisplayName("CM_INSTANCEVIEWER_PROPS_NAME"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL"), LogicalSortKey("A", "A")]
        public string Name
        { 
            get => this.port.Name; 
            set => this.port.Name = value; 
        }

        /// <summary>
        /// The Color of the port
        /// </summary>
        [DisplayName("GEO_PROP_COLOR"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL"), LogicalSortKey("B", "A")]
        public System.Windows.Media.Color Color
        {
            get => this.port.Color.ToColor();
            set
            {
                // Colours every attached connector and the port at its far end: the Target for an
                // output port, and the Source for any other port type. Only one hop is recoloured,
                // so ports further along keep their colour.
                port.Color = value.ToSimColor();
                foreach (SimNetworkConnector connector in port.Connectors)
                {
                    connector.Color = value.ToSimColor();
                    if (port.PortType == PortType.Output) { connector.Target.Color = value.ToSimColor(); }
                    else { connector.Source.Color = value.ToSimColor(); }
                }
            }
        }

        /// <summary>
        /// The id of the port
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_PORT_PROPERTY_ID"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL"), LogicalSortKey("A", "A")]
        public string ID
        {
            // Only the local part of the id is shown. The empty private setter discards writes.
            get => this.port.Id.LocalId.ToString();
            private set { }
        }


        /// <summary>
        /// The components of the port
        /// </summary>
        [DisplayName("GEO_PROP_COMPONENTS")]
        [Category("GEO_CHARACTERISTICS")]
        [LogicalSortKey("J", "A")]
        [EditorTemplate("ComponentAssignmentEditor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/SimNetworkEditor/PropertyEditor/PropertyEditorTemplates.xaml")]
        public AssignedComponentListVM Components { get; }


        #region Dispose Logic

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The guard keeps the components list from being disposed twice. base.Dispose is
            // called in every case.
            if (!IsDisposed)
            {
                this.Components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
