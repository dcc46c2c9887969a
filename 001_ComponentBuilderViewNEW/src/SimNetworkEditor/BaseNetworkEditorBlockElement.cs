using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Base class for elements in <see cref="SimNetwork"/> that have a visual element, e.g. <see cref="SimNetworkBlock"/>s or <see cref="SimNetworkProxy"/>s.
    /// This class holds all shared properties between these visual elements.
    /// </summary>
    public abstract class BaseNetworkEditorBlockElement : BaseNetworkVisualizedElement
    {
        /// <summary>
        /// The <see cref="SimNetworkBlock"/> that is displayed by this <see cref="BaseNetworkEditorBlockElement"/>
        /// </summary>
        public BaseSimNetworkElement BlockElement { get; }

        public override ISimNetworkElement NetworkElement => BlockElement;

        /// <summary>
        /// Indicates whether a port of this <see cref="BaseNetworkEditorBlockElement"/> is currently being positioned.
        /// </summary>
        public bool IsPortPositioning { get; set; }

        /// <summary>
        /// The position of this <see cref="BaseNetworkEditorBlockElement"/>. Maps to the <see cref="BaseSimNetworkElement.Position"/> property.
        /// </summary>
        public Point Position
        {
            get { return BlockElement.Position.ToPoint(); }
        }

        /// <summary>
        /// The text displayed in this <see cref="BaseNetworkEditorBlockElement"/>. Maps to the <see cref="BaseSimNetworkElement.Name"/> property.
        /// </summary>
        public string Name
        {
            get { return BlockElement.Name; }
            set { BlockElement.Name = value; }
        }

        /// <summary>
        /// The height of this <see cref="BaseNetworkEditorBlockElement"/>. 
        /// Maps to the <see cref="BaseSimNetworkElement.Height"/> property.
        /// </summary>
        public double Height
        {
            get { return BlockElement.Height; }
        }

        /// <summary>
        /// The width of this <see cref="BaseNetworkEditorBlockElement"/>. 
        /// Maps to the <see cref="BaseSimNetworkElement.Width"/> property.
        /// </summary>
        public double Width
        {
            get { return BlockElement.Width; }
        }

        /// <summary>
        /// Adds a new input port to this <see cref="BaseNetworkEditorBlockElement"/>
        /// </summary>
        public ICommand AddInputPortCommand { get; }

        /// <summary>
        /// Adds a new output port to this <see cref="BaseNetworkEditorBlockElement"/>
        /// </summary>
        public ICommand AddOutputPortCommand { get; }

        private ObservableCollection<BaseNetworkEditorPort> ports;
        /// <summary>
        /// The ports that belongs to this <see cref="BaseNetworkEditorBlockElement"/>. 
        /// </summary>
        public ObservableCollection<BaseNetworkEditorPort> Ports
        {
            get => ports;
            private set { ports = value; NotifyPropertyChanged(nameof(Ports)); }
        }

        public BaseNetworkEditorBlockElement(BaseSimNetworkElement networkElement, SimNetworkEditorWidgetVM editor)
            : base(editor)
        {
            this.BlockElement = networkElement;

            this.Ports = new ObservableCollection<BaseNetworkEditorPort>();
            this.AddInputPortCommand = new LCommand(x => OnAddInputPortCommand(), x => OnAddInputPortCommand_CanExecute());
            this.AddOutputPortCommand = new LCommand(x => OnAddOutputPortCommand(), x => OnAddOutputPortCommand_CanExecute());

            // Existing ports get editor ports and change subscriptions here; later additions and
            // removals are handled by Ports_CollectionChanged, so both paths must stay in step.
            foreach (SimNetworkPort inPort in this.BlockElement.Ports)
            {
                AddEditorPort(inPort);
                inPort.PropertyChanged += Port_PropertyChanged;
            }
            this.BlockElement.Ports.CollectionChanged += Ports_CollectionChanged;

            this.BlockElement.PropertyChanged += NetworkElement_PropertyChanged;
        }

        /// <summary>
        /// Starts positioning the port
        /// </summary>
        public void StartPortPositioning(BaseNetworkEditorPort port)
        {
            // The flag is set before the drag operation is created and announced afterwards, so
            // listeners see IsPortPositioning and DragOperation already in place.
            this.IsPortPositioning = true;
            this.EditorVM.DragOperation = new PortPositioningDragOperation(port, this.EditorVM);
            this.NotifyPropertyChanged(nameof(IsPortPositioning));
        }

        /// <summary>
        /// Stops positioning the port
        /// </summary>
        public void StopPortPositioning()
        {
            // The drag operation is cleared before the flag is reset, the reverse order of
            // StartPortPositioning.
            this.EditorVM.DragOperation = null;
            this.IsPortPositioning = false;
            this.NotifyPropertyChanged(nameof(IsPortPositioning));
        }

        /// <summary>
        /// Any property change on the block re-announces Position, Width and Height, whichever
        /// property changed, and then lets derived classes react.
        /// </summary>
        private void NetworkElement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(Position));
            NotifyPropertyChanged(nameof(Width));
            NotifyPropertyChanged(nameof(Height));

            OnNetworkElementPropertyChanged(e);
        }
        /// <summary>
        /// Called when a property of the <see cref="BlockElement"/> is changed
        /// </summary>
        /// <param name="e">Argument Data</param>
        protected virtual void OnNetworkElementPropertyChanged(PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Only Add and Remove are handled; any other action, such as Reset, Replace or Move,
        /// throws NotSupportedException.
        /// </summary>
        private void Ports_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is SimNetworkPort port)
                    {
                        AddEditorPort(port);
                        port.PropertyChanged += Port_PropertyChanged;
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Each removed port is unsubscribed, taken out of Ports and disposed, in that
                // order, so no handler still points at a disposed editor port.
                foreach (var item in e.OldItems)
                {
                    var editorPort = Ports.FirstOrDefault(x => x.Port == item);
                    editorPort.Port.PropertyChanged -= Port_PropertyChanged;
                    Ports.Remove(editorPort);
                    editorPort.Dispose();
                }
            }
            else
            {
                throw new NotSupportedException("Operation not supported");
            }


            // Height is re-announced after every add or remove, so bindings re-read the block size
            // after the port count changes.
            this.NotifyPropertyChanged(nameof(Height));

            OnPortsCollectionChanged(e);
        }

        /// <summary>
        /// This method is called when ports are <b>added</b> or <b>removed</b> from this <see cref="BaseNetworkEditorBlockElement"/> 
        /// </summary>
        protected virtual void OnPortsCollectionChanged(NotifyCollectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// A change on any single port is reported as a change of the whole Ports property.
        /// </summary>
        private void Port_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.NotifyPropertyChanged(nameof(Ports));
        }


        private void AddEditorPort(SimNetworkPort port)
        {
            // A port added with an empty name is given a free name for its type before its editor
            // port is created, so editor ports never show an empty name.
            if (port.Name == "")
            {
                port.Name = ComponentAssignmentUtilities.FindAvailablePortName(this.BlockElement, port.PortType);
            }

            var editorPort = new SimNetworkEditorPort(this, port, this.EditorVM);
            this.Ports.Add(editorPort);
        }

        private void OnAddInputPortCommand()
        {
            // CanExecute is checked again here because the command may be invoked directly,
            // without the UI querying it first.
            if (this.OnAddInputPortCommand_CanExecute())
                AddPort(PortType.Input);
        }

        private bool CanWriteComponent()
        {
            if (this.NetworkElement is SimNetworkBlock blockElement)
            {
                // Write access is checked twice: first for the component's whole subtree, then for
                // the component itself; either failing disables adding ports. Elements that are
                // not a SimNetworkBlock, or blocks without an instance or component, always allow
                // it.
                if (blockElement.ComponentInstance != null && blockElement.ComponentInstance.Component != null &&
                    !blockElement.ComponentInstance.Component.HasSubtreeAccess(blockElement.ComponentInstance.Factory.ProjectData.UsersManager.CurrentUser,SimComponentAccessPrivilege.Write ))
                {
                    return false;
                }

                if (blockElement.ComponentInstance != null && blockElement.ComponentInstance.Component != null && blockElement.ComponentInstance.Factory != null
                    && blockElement.ComponentInstance.Factory.ProjectData != null && !blockElement.ComponentInstance.Component.HasAccess(blockElement.ComponentInstance.Factory.ProjectData.UsersManager.CurrentUser, SimComponentAccessPrivilege.Write))
                {
                    return false;
                }
            }
            return true;
        }

        private bool OnAddInputPortCommand_CanExecute()
        {
            return CanWriteComponent();
        }

        private void OnAddOutputPortCommand()
        {
            if (this.OnAddOutputPortCommand_CanExecute())
                AddPort(PortType.Output);
        }

        private void AddPort(PortType type)
        {
            SimComponent ownComponent = null;
            if (BlockElement is IElementWithComponent block && block.ComponentInstance != null)
            {
                var error = ComponentAssignmentUtilities.AddingPortErrorMessage(this.BlockElement as SimNetworkBlock);
                // An empty string means nothing blocks the new port; any other text is shown and
                // the port is added only when the user confirms with OK, including when no message
                // service is available only if the result is OK.
                if (error != "")
                {
                    var result = this.EditorVM.ServicesProvider.GetService<IMessageService>()?.ShowMessage(error, MessageBoxButton.OKCancel,
                        MessageBoxResult.Cancel, SIMULTAN.Lang.CM_WARNING, MessageType.Error);

                    if (result != MessageBoxResult.OK)
                        return;
                }

                ownComponent = block.ComponentInstance.Component;
            }

            // The new port takes a free name for its type and the block's colour.
            SimNetworkPort port = new SimNetworkPort(type, ComponentAssignmentUtilities.FindAvailablePortName(BlockElement, type));
            port.Color = BlockElement.Color;

            BlockElement.Ports.Add(port);

            // Runs after the port was added to BlockElement.Ports, because the port's component
            // instance, and with it the port component under ownComponent, exists only once the
            // port is attached.
            if (ownComponent != null)
            {
                // If this block is instanced the newly-created port will be instanced as well creating a new component instance
                // Ensure that the name of the Port-Component for this new instance is also unique.
                var portComponent = ownComponent.Components.Select(t => t.Component).
                    FirstOrDefault(c => c.Instances.Contains(port.ComponentInstance));

                // The port's own name becomes the port component's name; a generated component
                // name is used only when the port has no name.
                var portComponentName = "";
                if (port.Name != "")
                {
                    portComponentName = port.Name;
                }
                else
                {
                    portComponentName = ComponentAssignmentUtilities.FindAvailableNameForPortComponent(portComponent);
                }

                portComponent.Name = portComponentName;
            }
        }


        private bool OnAddOutputPortCommand_CanExecute()
        {
            return CanWriteComponent();
        }


        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed from the block, its port collection and every block port before
            // the editor ports are disposed; the IsDisposed check keeps a second call from doing
            // this again.
            if (!IsDisposed)
            {
                this.BlockElement.PropertyChanged -= NetworkElement_PropertyChanged;
                this.BlockElement.Ports.CollectionChanged -= Ports_CollectionChanged;

                foreach (var inPort in this.BlockElement.Ports)
                    inPort.PropertyChanged -= Port_PropertyChanged;

                foreach (var port in Ports)
                    port.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
