using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// A port of the network shown in the editor. It is drawn on the border of the canvas: the port position, relative to the
    /// network's Width and Height, is scaled to the canvas size; a port left of the network lies in the editor's Padding, left of
    /// the canvas, and a port above the network lies above the canvas's top border
    /// </summary>
    public class SimNetworkEditorSubnetworkPort : BaseNetworkEditorPort
    {
        #region Properties

        /// <inheritdoc />
        public override Color Color => Port.Color.ToColor();

        /// <inheritdoc />
        public override List<Point> Points => new List<Point> { new Point(0, 0), new Point(8, 0), new Point(12, 5), new Point(8, 10), new Point(0, 10) };

        /// <inheritdoc />
        public override double Width => Points.Max(x => x.X);

        /// <inheritdoc />
        public override double Height => Points.Max(x => x.Y);

        /// <summary>
        /// The position relative to the canvas: each coordinate of the port position scaled from the network's size to the canvas
        /// size, or -Width where it is negative (left of or above the network)
        /// </summary>
        public override Point Position
        {
            get
            {
                var network = Port.ParentNetworkElement;
                if (network == null || network.Width == 0 || network.Height == 0)
                    return Port.Position.ToPoint();

                // A port left of the network lies in the editor's Padding, one above it above the canvas's top border
                return new Point(Port.Position.X < 0 ? -Width : Port.Position.X * EditorVM.CanvasWidth / network.Width,
                                 Port.Position.Y < 0 ? -Width : Port.Position.Y * EditorVM.CanvasHeight / network.Height);
            }
        }

        /// <summary>
        /// The border of the canvas closest to the port
        /// </summary>
        public override PortPlacementEnum RelPlacement
        {
            get
            {
                var pos = this.Position;
                var distances = new List<(double distance, PortPlacementEnum placement)>
                {
                    (System.Math.Abs(pos.Y + Width), PortPlacementEnum.Top),
                    (System.Math.Abs(EditorVM.CanvasHeight - pos.Y), PortPlacementEnum.Bottom),
                    (System.Math.Abs(pos.X + Width), PortPlacementEnum.Left),
                    (System.Math.Abs(EditorVM.CanvasWidth - pos.X), PortPlacementEnum.Right),
                };
                return distances.OrderBy(x => x.distance).First().placement;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SimNetworkEditorSubnetworkPort"/> class
        /// </summary>
        /// <param name="editor">The editor the port is drawn in</param>
        /// <param name="port">A port of the network shown in the editor</param>
        public SimNetworkEditorSubnetworkPort(SimNetworkEditorWidgetVM editor, SimNetworkPort port) : base(editor, port)
        {
            this.ZIndex = 150;
            this.HasPosition = true;

            this.RemovePortCommand = new LCommand(x => OnRemovePortCommand(), x => OnRemovePortCommand_CanExecute());
            this.RemoveConnectionCommand = new LCommand(x => OnRemoveConnectionCommand(), x => OnRemoveConnectionCommand_CanExecute());
        }

        /// <summary>
        /// Announces a new position, e.g. after the canvas size has changed
        /// </summary>
        internal void InvalidatePosition()
        {
            NotifyPropertyChanged(nameof(Position));
            NotifyPropertyChanged(nameof(RelPlacement));
            NotifyPropertyChanged(nameof(Rotation));
        }

        #region Commands

        /// <inheritdoc />
        protected override void OnRemovePortCommand()
        {
            Port.RemoveConnections();
            Port.ParentNetworkElement?.Ports.Remove(Port);
        }

        /// <inheritdoc />
        protected override bool OnRemovePortCommand_CanExecute()
        {
            return Port.ParentNetworkElement != null;
        }

        /// <inheritdoc />
        protected override void OnRemoveConnectionCommand()
        {
            Port.RemoveConnections();
        }

        /// <inheritdoc />
        protected override bool OnRemoveConnectionCommand_CanExecute()
        {
            return Port.IsConnected;
        }

        #endregion

        /// <inheritdoc />
        public override (bool accepted, DragDropEffects effect, string tooltip) CanDrop(IDataObject data)
        {
            return (false, DragDropEffects.None, string.Empty);
        }

        /// <summary>
        /// The port is shown when a filter matches it or the network it belongs to
        /// </summary>
        internal override void UpdateVisibility(List<IFilter> filters)
        {
            foreach (IFilter f in filters)
            {
                if (f.IsMatch(Port) || f.IsMatch(Port.ParentNetworkElement))
                {
                    IsVisible = true;
                    return;
                }
            }

            IsSelected = false;
            IsVisible = false;
        }

        /// <summary>
        /// A double click starts moving the port along the canvas border. A single click selects the port and, when it is not
        /// connected, starts drawing a new connection from it
        /// </summary>
        internal override void HandleMouseDown(object sender, MouseButtonEventArgs e, Point mousePosition)
        {
            if (!IsVisible)
                return;

            if (e.ClickCount > 1)
            {
                var center = new Point(Position.X + Width / 2, Position.Y + Height / 2);
                EditorVM.DragOperation = new SubnwPortPositioningDragOperation(this, EditorVM, mousePosition - center);
                return;
            }

            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.LeftShift))
                EditorVM.SelectElement(this, true);
            else
                EditorVM.SelectElement(this, false);

            if (Port.IsConnected)
                return;

            var tempLine = new SimNetworkEditorTemporalLine(mousePosition, mousePosition, EditorVM);
            EditorVM.VisualizedElements.Add(tempLine);
            EditorVM.DragOperation = new PortConnectingDragOperation(tempLine, Port, EditorVM);
        }
    }
}
