/*
 * Moves a subnetwork port along the border of the whole editor canvas and stores its position
 * scaled to the size of its parent block. Each mouse move subtracts the offset recorded when the
 * drag began, snaps the result to a rectangle around the canvas, and maps that canvas point into
 * block coordinates. Mouse-up tells the owning block to stop positioning and clears the editor's
 * drag operation.
 */
using SIMULTAN.Data.SimMath;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using SIMULTAN.UI.Utils;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Manage all port position changes inside a network element
    /// </summary>

    class SubnwPortPositioningDragOperation : BasePortPositioningDragOperation
    {

        /// <summary>
        ///mouse offset from the centrers of the port element to the mouse when the dragging operation started
        /// </summary>
        private Vector initialMouseOffset;


        public SubnwPortPositioningDragOperation(BaseNetworkEditorPort originPort,
            SimNetworkEditorWidgetVM editor, Vector mouseOffset) : base(editor, originPort)
        {
            this.initialMouseOffset = mouseOffset;
        }

        public override void HandleMouseMove(object sender, MouseEventArgs e, Dispatcher dispatcher, Point mousePosition)
        {


            //get the size of the DrawingCanvasbors
            var bl = new SimPoint(-PortVM.Width, -PortVM.Width);
            var tl = new SimPoint(-PortVM.Width, PortVM.EditorVM.CanvasHeight);
            var br = new SimPoint(PortVM.EditorVM.CanvasWidth, -PortVM.Width);
            var tr = new SimPoint(PortVM.EditorVM.CanvasWidth, PortVM.EditorVM.CanvasHeight);

            var points = new[] { bl, br, tr, tl };


            // Subtracting the start offset keeps the grabbed spot under the cursor instead of
            // jumping the port's reference point to it.
            var adjustedMousePosition = mousePosition - initialMouseOffset;

            var result = DragOperations.SnapPointToEdge.GetClosestPointOnPolyline(points, adjustedMousePosition.ToSimPoint());

            // Scales canvas coordinates down to block size; on a 1000 by 500 canvas with a 100 by
            // 50 block, the snapped point (1000, 250) becomes (100, 25).
            ScaleTransform canvasToBoxCoords = new ScaleTransform(PortVM.Port.ParentNetworkElement.Width / PortVM.EditorVM.CanvasWidth,
                PortVM.Port.ParentNetworkElement.Height / PortVM.EditorVM.CanvasHeight);

            PortVM.Port.Position = canvasToBoxCoords.Transform(result.ToPoint()).ToSimPoint();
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
