/*
 * Moves a group of blocks and connectors together by how far the mouse moved since the previous
 * event. Each move with the left button held computes one delta. It shifts every block position
 * and every connector point by that delta, asks the editor to resize the canvas around the moved
 * elements, and then stores the mouse position as the reference for the next event. Mouse-up ends
 * the drag only once the left button is released.
 */
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Utils;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public class DragBlockOperation : BaseDragOperation
    {
        /// <summary>
        /// Elements in this set that are neither block elements nor connectors are left where they
        /// are.
        /// </summary>
        private IEnumerable<BaseNetworkVisualizedElement> DraggedControls { get; }

        private Point PrevMousePosition { get; set; }

        public DragBlockOperation(IEnumerable<BaseNetworkVisualizedElement> controls, Point initPosition,
            SimNetworkEditorWidgetVM editor) : base(editor)
        {
            this.DraggedControls = controls;
            this.PrevMousePosition = initPosition;
        }

        public override void HandleMouseMove(object sender, MouseEventArgs e, Dispatcher dispatcher, Point mousePosition)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The delta is incremental, not measured from the drag start: moving from (100,50)
                // to (104,47) shifts everything by (4,-3), and the next event is measured from
                // (104,47).
                double dx = mousePosition.X - PrevMousePosition.X;
                double dy = mousePosition.Y - PrevMousePosition.Y;


                foreach (BaseNetworkVisualizedElement dragobject in this.DraggedControls)
                {
                    if (dragobject is BaseNetworkEditorBlockElement block_check)
                    {
                        double new_x = block_check.BlockElement.Position.X + dx;
                        double new_y = block_check.BlockElement.Position.Y + dy;

                        block_check.BlockElement.Position = new SimPoint(new_x, new_y);
                    }

                    if (dragobject is SimNetworkEditorConnector line_check)
                    {
                        for (int i = 0; i < line_check.Connector.Points.Count; i++)
                        {
                            line_check.Connector.Points[i] = new SimPoint(
                                line_check.Connector.Points[i].X + dx,
                                line_check.Connector.Points[i].Y + dy);
                        }
                    }
                }

                //Update the Canvas
                this.Editor.SetCanvasSize(DraggedControls, true);

                //update start mouse position
                PrevMousePosition = mousePosition;
            }
        }

        public override void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
                Editor.DragOperation = null;
        }
    }
}
