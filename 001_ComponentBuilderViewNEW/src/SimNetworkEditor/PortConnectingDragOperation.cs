/*
 * Drives the temporary line drawn from a port while the user drags out a new connection. Moving
 * the mouse with the left button held puts the line's end point at the cursor. On mouse-up over a
 * port shape, the origin port is connected either to that port or to subnetwork ports near the
 * editor's mouse position. Every mouse-up then drops the line reference and removes all temporary
 * lines from the editor's visualized elements.
 */
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Exchange;
using SIMULTAN.UI.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public class PortConnectingDragOperation : BaseDragOperation
    {
        private SimNetworkPort originPort;
        private SimNetworkEditorTemporalLine temporalConnector;

        public PortConnectingDragOperation(SimNetworkEditorTemporalLine temporalConnector, SimNetworkPort originPort,
            SimNetworkEditorWidgetVM editor) : base(editor)
        {
            this.temporalConnector = temporalConnector;
            this.originPort = originPort;
        }

        public override void HandleMouseMove(object sender, MouseEventArgs e, Dispatcher dispatcher, Point mousePosition)
        {
            // Once mouse-up has set the line to null, later move events do nothing.
            if (temporalConnector != null && e.LeftButton == MouseButtonState.Pressed)
            {
                //spawn new temporal network connection from port
                temporalConnector.EndPoint = new Point(mousePosition.X, mousePosition.Y);
            }
        }

        public override void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
            {
                //A) Connect Port with other existing port to create a new connector
                if (e.OriginalSource is Path srcPathPort && srcPathPort.DataContext is SimNetworkEditorPort)
                {
                    var targetPortVM = (srcPathPort.DataContext) as BaseNetworkEditorPort;
                    if (targetPortVM != null)
                    {
                        this.originPort.ConnectTo(targetPortVM.Port);
                    }
                }


                //B) Connect Port with subnetworks to create a new connector
                if (e.OriginalSource is Path srcPath && srcPath.DataContext is SimNetworkEditorSubnetworkPort)
                {
                    var subnetworks_ports =
                        Editor.VisualizedElements.Where(t => t is SimNetworkEditorSubnetworkPort).ToList();

                    foreach (SimNetworkEditorSubnetworkPort port in subnetworks_ports)
                    {
                        // A subnetwork port is connected when it lies within its own width of the
                        // editor's mouse position; with width 20, a distance of 12 connects and a
                        // distance of 25 does not. Several close ports can each be connected.
                        Vector v = Point.Subtract(port.Position, Editor.MousePosition);

                        if (v.Length < port.Width)
                        {
                            this.originPort.ConnectTo(port.Port);
                        }
                    }
                }
            }

            temporalConnector = null;

            //remove the temporal line from visible elements
            for (int i = Editor.VisualizedElements.Count; i-- > 0;)
            {
                if (Editor.VisualizedElements[i] is SimNetworkEditorTemporalLine)
                    Editor.VisualizedElements.RemoveAt(i);
            }
        }
    }
}
