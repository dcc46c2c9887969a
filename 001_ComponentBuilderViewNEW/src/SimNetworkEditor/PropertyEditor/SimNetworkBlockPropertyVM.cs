/*
 * Property view model for one SimNetworkBlock. It exposes name, id, position, size, color, static
 * state, assigned components and ports to the property editor, and writes edits directly to the
 * block. It listens to the block's PropertyChanged event and maps model property names to its own
 * through propertyTranslation, so a moved block refreshes both X and Y. The two port-adding
 * commands are enabled only while the current user may write the block's component. They ask for
 * confirmation before adding when ComponentAssignmentUtilities reports a warning text. Dispose
 * detaches from the block and disposes the component and port list view models.
 */
using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// The view model of the block element of the simnetworkeditor PropertyEditor
    /// </summary>
    public class SimNetworkBlockPropertyVM : BaseSimNetworkPropertyVM
    {
        /// <summary>
        /// Keys are block property names and values are the view model properties to notify.
        /// Position expands to X and Y because this view model has no Position property of its own.
        /// Names not listed here are not forwarded.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SimNetworkBlock.Name), new List<string> { nameof(SimNetworkBlock.Name) } },
            { nameof(SimNetworkBlock.Position), new List<string> { nameof(X), nameof(Y) } }
        };

        /// <summary>
        /// Kept for its ServiceProvider, which AddPort uses to show the warning dialog.
        /// </summary>
        private SimNetworkEditorWidgetVM editor;
        private SimNetworkBlock block;

        /// <summary>
        /// The Color of the selected block
        /// </summary>
        [DisplayName("GEO_PROP_COLOR"), Category("CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL"), LogicalSortKey("B", "A")]
        public System.Windows.Media.Color Color
        {
            get => block.Color.ToColor();
            set
            {
                // Only ports that still share the block's current color follow the change. For
                // example, with a red block, a red port and a blue port, choosing green turns the
                // block and the red port green and leaves the blue port blue.
                foreach (SimNetworkPort port in block.Ports)
                {
                    if (port.Color == block.Color) { port.Color = value.ToSimColor(); }
                }
                // Assigned after the loop, because the loop compares against the old block color.
                block.Color = value.ToSimColor();
            }
        }

        /// <summary>
        /// The command which adds an InPort to the selected Block
        /// </summary>
        [Browsable(false)]
        public ICommand AddInPortCommand { get; set; }

        /// <summary>
        /// The command which adds an OutPort to the selected Block
        /// </summary>
        [Browsable(false)]
        public ICommand AddOutPortCommand { get; set; }

        /// <summary>
        /// The Name of the Block
        /// </summary>
        [DisplayName("CM_INSTANCEVIEWER_PROPS_NAME"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        public string Name
        {
            get => block.Name;
            set => block.Name = value;
        }

        /// <summary>
        /// The ID of the Block
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_ID"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        public string ID
        {
            // Displays only the local part of the block's id. The empty setter makes the property
            // accept writes without changing anything.
            get => block.Id.LocalId.ToString();
            private set { }
        }

        /// <summary>
        /// Indicates wether the block is static or not (block there is at least one port with three different Parameters assigned ("simnw_postn_x","simnw_postn_y","simnw_postn_z")
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_ISSTATIC"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        public bool IsStatic
        {
            // True when at least one port has a component instance whose component has a parameter
            // tagged with each of the three position taxonomy entries. Each entry is checked with
            // its own Any, so one parameter carrying several entries counts for each of them. A
            // block without ports or without assigned instances is never static.
            get => block.Ports.Any(p => p.ComponentInstance != null && p.ComponentInstance.Component.Parameters.Any(n => n.HasReservedTaxonomyEntry("simnw_postn_x"))
                                                                    && p.ComponentInstance.Component.Parameters.Any(t => t.HasReservedTaxonomyEntry("simnw_postn_y"))
                                                                    && p.ComponentInstance.Component.Parameters.Any(k => k.HasReservedTaxonomyEntry("simnw_postn_z")));
            private set { }
        }

        /// <summary>
        /// The X-Position of the upper left corner of the selected block.
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_POSITIONX"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        public double X
        {
            get => block.Position.X;
            // A new SimPoint is built from the edited X and the current Y, because Position is
            // replaced as a whole.
            set => block.Position = new SimPoint(value, block.Position.Y);
        }

        /// <summary>
        /// The Y-Position of the upper left corner of the selected block
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_POSITIONY"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        public double Y
        {
            get => block.Position.Y;
            // Keeps the current X and replaces only Y, for the same reason as X.
            set => block.Position = new SimPoint(block.Position.X, value);
        }

        /// <summary>
        /// The width of the selected block
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_WIDTH"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        [EditorTemplate("NumericSlider", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/SimNetworkEditor/PropertyEditor/PropertyEditorTemplates.xaml")]
        public double Width
        {
            get => block.Width;
            set
            {
                // Width has a lower limit of 40. For example, entering 25 stores 40, and entering
                // 60 stores 60.
                if (value < 40)
                {
                    block.Width = 40;
                }
                else
                {
                    block.Width = value;
                }
            }
        }

        /// <summary>
        /// The height of the selected block
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PROPERTY_HEIGHT"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("A", "A")]
        [EditorTemplate("NumericSlider", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/SimNetworkEditor/PropertyEditor/PropertyEditorTemplates.xaml")]
        public double Height
        {
            get => block.Height;
            set
            {
                // Height has the same lower limit of 40 as Width.
                if (value < 40)
                {
                    block.Height = 40;
                }
                else
                {
                    block.Height = value;
                }
            }
        }

        /// <summary>
        /// The assigned Components of the selected block
        /// </summary>
        [DisplayName("GEO_PROP_COMPONENTS"), Category("CM_SIMNETWEDITOR_BLOCK_COMPONENTS_TITLE"), LogicalSortKey("J", "A")]
        [EditorTemplate("ComponentAssignmentEditor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/SimNetworkEditor/PropertyEditor/PropertyEditorTemplates.xaml")]
        public AssignedComponentListVM Components { get; }

        /// <summary>
        /// The ports of the selected block
        /// </summary>
        [DisplayName("CM_SIMNETWEDITOR_BLOCK_PORT_TITLE"), Category("CM_SIMNETWEDITOR_BLOCK_PROPERTY_TITLE"), LogicalSortKey("J", "A")]
        [EditorTemplate("BlockPortsEditor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/SimNetworkEditor/PropertyEditor/PropertyEditorTemplates.xaml")]
        public PropertyEditorPortsListVM Ports { get; }

        /// <summary>
        /// Constructs a new view model of the given Block and Editor
        /// </summary>
        /// <param name="block">Is the block that is contained by the new view model</param>
        /// <param name="editor">Is the view model of the SimNetworkEditor by which the new view model is contained</param>
        public SimNetworkBlockPropertyVM(SimNetworkBlock block, SimNetworkEditorWidgetVM editor) : base(editor, block)
        {
            this.block = block;
            // The components list is built from the block and the editor's service provider.
            // Dispose releases it.
            Components = new AssignedComponentListVM(block, editor.ServiceProvider);
            this.editor = editor;
            // The port list view model is owned by this view model and disposed with it.
            Ports = new PropertyEditorPortsListVM(block, editor);

            // CanExecute for both commands depends on the current user's write access to the
            // block's component.
            AddInPortCommand = new LCommand(x => OnAddInPortCommand(), x => OnAddInPortCommand_CanExectue());
            AddOutPortCommand = new LCommand(x => OnAddOutPortCommand(), x => OnAddOutPortCommand_CanExectue());
            // This subscription must be removed in Dispose, otherwise the block keeps raising
            // changes into a disposed view model.
            block.PropertyChanged += NetworkElement_PropertyChanged;
        }

        private void NetworkElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names without an entry in propertyTranslation are ignored. For example, a
            // Width change raises nothing from here.
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                foreach (var prop in propertyTranslation[e.PropertyName])
                {
                    NotifyPropertyChanged(prop);
                }
            }
        }

        private void AddPort(PortType type)
        {
            // An empty string means no warning is needed, and the port is added without asking.
            var message = ViewModels.ComponentAssignmentUtilities.AddingPortErrorMessage(block);
            if (message != "")
            {
                // The user confirms with an OK/Cancel dialog that defaults to Cancel. If no
                // message service is registered, result stays null.
                var result = this.editor.ServiceProvider.GetService<IMessageService>()?
                    .ShowMessage(message, MessageBoxButton.OKCancel, MessageBoxResult.Cancel, SIMULTAN.Lang.CM_WARNING, MessageType.Warning, null);

                // Any result other than OK stops here. This includes Cancel, a closed dialog, or a
                // missing message service, and no port is added in those cases.
                if (result != MessageBoxResult.OK)
                {
                    //User pressed cancel or some other unexpected things happened
                    return;
                }
            }

            // The port name is chosen by the utility based on the block and the port type.
            var port = new SimNetworkPort(type, ViewModels.ComponentAssignmentUtilities.FindAvailablePortName(block, type));

            // A new port starts with the block's color. Later block color changes therefore carry
            // over to it until its color is changed on its own.
            port.Color = block.Color;
            block.Ports.Add(port);
        }

        private bool CanWriteComponent()
        {
            // The first check denies adding ports when the current user lacks write access to the
            // component's subtree.
            if(block.ComponentInstance != null &&block.ComponentInstance.Component != null && !block.ComponentInstance.Component.HasSubtreeAccess(block.ComponentInstance.Factory.ProjectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write))
            {
                return false;
            }

            // The second check also requires write access to the component itself. Blocks without
            // a component instance, or with an instance that has no component, pass both checks
            // and return true.
            if (block.ComponentInstance != null && block.ComponentInstance.Component != null && block.ComponentInstance.Factory != null && block.ComponentInstance.Factory.ProjectData != null 
                && !block.ComponentInstance.Component.HasAccess(block.ComponentInstance.Factory.ProjectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write))
            {
                return false;
            }

            return true;
        }

        private void OnAddInPortCommand() => AddPort(PortType.Input);
        private bool OnAddInPortCommand_CanExectue() => CanWriteComponent();

        private void OnAddOutPortCommand() => AddPort(PortType.Output);
        private bool OnAddOutPortCommand_CanExectue() => CanWriteComponent();

        #region Dispose Logic

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Unsubscribes first, so no property notifications reach the view model while its
                // children are being disposed.
                block.PropertyChanged -= NetworkElement_PropertyChanged;
                Components.Dispose();
                Ports.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
