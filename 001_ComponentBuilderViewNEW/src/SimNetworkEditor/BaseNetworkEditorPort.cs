using SIMULTAN.Data.SimNetworks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Base class for the drawn <see cref="SimNetworkPort"/>s: ports on blocks and subnetworks (<see cref="SimNetworkEditorPort"/>)
    /// and ports of the shown network on the canvas border (<see cref="SimNetworkEditorSubnetworkPort"/>)
    /// </summary>
    public abstract class BaseNetworkEditorPort : BaseNetworkVisualizedElement
    {
        #region Properties

        /// <summary>
        /// The port shown by this element
        /// </summary>
        public SimNetworkPort Port { get; }

        /// <inheritdoc />
        public override ISimNetworkElement NetworkElement => Port;

        /// <summary>
        /// The side of its parent (block or canvas) the port is drawn on
        /// </summary>
        public abstract PortPlacementEnum RelPlacement { get; }

        /// <summary>
        /// The rotation (in degrees) of the port shape, so that it points away from the side it is drawn on
        /// </summary>
        public double Rotation
        {
            get
            {
                switch (RelPlacement)
                {
                    case PortPlacementEnum.Top:
                        return -90.0;
                    case PortPlacementEnum.Bottom:
                        return 90.0;
                    case PortPlacementEnum.Left:
                        return 180.0;
                    default:
                        return 0.0;
                }
            }
        }

        /// <summary>
        /// The outline of the port shape
        /// </summary>
        public abstract List<Point> Points { get; }

        /// <summary>
        /// The height of the port shape
        /// </summary>
        public abstract double Height { get; }

        /// <summary>
        /// The width of the port shape
        /// </summary>
        public abstract double Width { get; }

        /// <summary>
        /// The position of the port (top left corner of the shape)
        /// </summary>
        public abstract Point Position { get; }

        /// <summary>
        /// True when the port has at least one connector
        /// </summary>
        public bool IsConnected => Port.IsConnected;

        #endregion

        #region Commands

        /// <summary>
        /// Removes the port from its parent
        /// </summary>
        public ICommand RemovePortCommand { get; protected set; }

        /// <summary>
        /// Removes all connectors of the port
        /// </summary>
        public ICommand RemoveConnectionCommand { get; protected set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseNetworkEditorPort"/> class
        /// </summary>
        /// <param name="editor">The editor the port is drawn in</param>
        /// <param name="port">The port shown by this element</param>
        protected BaseNetworkEditorPort(SimNetworkEditorWidgetVM editor, SimNetworkPort port) : base(editor)
        {
            this.Port = port;
            this.Port.PropertyChanged += Port_PropertyChanged;
        }

        private void Port_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPortPropertyChanged(e);
        }

        /// <summary>
        /// Called when a property of the <see cref="Port"/> has changed. Re-raises the properties that depend on the port
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected virtual void OnPortPropertyChanged(PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimNetworkPort.Position))
            {
                NotifyPropertyChanged(nameof(Position));
                NotifyPropertyChanged(nameof(RelPlacement));
                NotifyPropertyChanged(nameof(Rotation));
            }
            else if (e.PropertyName == nameof(SimNetworkPort.Color))
                NotifyPropertyChanged(nameof(Color));
        }

        /// <summary>
        /// Executes the <see cref="RemovePortCommand"/>
        /// </summary>
        protected abstract void OnRemovePortCommand();
        /// <summary>
        /// Returns whether the <see cref="RemovePortCommand"/> can be executed
        /// </summary>
        protected abstract bool OnRemovePortCommand_CanExecute();
        /// <summary>
        /// Executes the <see cref="RemoveConnectionCommand"/>
        /// </summary>
        protected abstract void OnRemoveConnectionCommand();
        /// <summary>
        /// Returns whether the <see cref="RemoveConnectionCommand"/> can be executed
        /// </summary>
        protected abstract bool OnRemoveConnectionCommand_CanExecute();

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
                this.Port.PropertyChanged -= Port_PropertyChanged;
            base.Dispose(disposing);
        }
    }
}
