/*
 * Slides a port along the outline of its parent block while the mouse drags it. Each move converts
 * the mouse position into the block's local coordinates, snaps it to the nearest point on a
 * rectangle around the block, and stores that as the port's position. Mouse-up tells the block
 * that holds the port to stop positioning and clears the editor's drag operation.
 */
using SIMULTAN.Data.SimMath;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SIMULTAN.UI.Utils;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Manage all port position changes inside a network element
    /// </summary>

    public class PortPositioningDragOperation : BasePortPositioningDragOperation
    {
        public PortPositioningDragOperation(BaseNetworkEditorPort originPort,
            SimNetworkEditorWidgetVM editor) : base(editor, originPort)
        {
            //no op
        }

        public override void HandleMouseMove(object sender, MouseEventArgs e, Dispatcher dispatcher, Point mousePosition)
        {
            //calculate the px.py for the port position
            var bl = new SimPoint(-PortVM.Width, -PortVM.Width);
            var tl = new SimPoint(-PortVM.Width, PortVM.Port.ParentNetworkElement.Height);
            var br = new SimPoint(PortVM.Port.ParentNetworkElement.Width, -PortVM.Width);
            var tr = new SimPoint(PortVM.Port.ParentNetworkElement.Width, PortVM.Port.ParentNetworkElement.Height);

            var points = new[] { bl, br, tr, tl };

            var newRelativePosition = mousePosition.ToSimPoint() - PortVM.Port.ParentNetworkElement.Position;

            var result = DragOperations.SnapPointToEdge.GetClosestPointOnPolyline(points, (SimPoint)newRelativePosition);
            PortVM.Port.Position = result;
        }

        public override void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
            {
                var block = Editor.VisualizedElements.FirstOrDefault(t =>
                    t is BaseNetworkEditorBlockElement b && b.Ports.Any(p => p.Port == PortVM.Port)) as BaseNetworkEditorBlockElement;

                block?.StopPortPositioning();
                Editor.DragOperation = null;
            }
        }
    }
}
