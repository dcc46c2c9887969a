/*
 * Moves one bend point of a network connector while the left mouse button is held, by writing the
 * clamped mouse position straight into the connector's Points list at that point's index.
 * HandleMouseUp clears the editor's DragOperation, so later mouse moves no longer reach this
 * object.
 */
using SIMULTAN.UI.Utils;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public class ControlPointPositioningDragOperation : BaseDragOperation
    {
        /// <summary>
        /// Its Index picks which entry of its connector's Points list is overwritten on every move.
        /// </summary>
        private ConnectorControlPointVM controlPointVM;

        public ControlPointPositioningDragOperation(ConnectorControlPointVM controlPointVM, SimNetworkEditorWidgetVM editor) : base(editor)
        {
            this.controlPointVM = controlPointVM;
        }

        public override void HandleMouseMove(object sender, MouseEventArgs e, Dispatcher dispatcher, Point mousePosition)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Starting from the origin keeps a negative coordinate at 0; for example, mouse
                // (-5, 40) gives (0, 40).
                var newMousePosistion = new Point(0, 0);
                if (mousePosition.X > 0)
                {
                    newMousePosistion.X = mousePosition.X;
                }
                if (mousePosition.Y > 0)
                {
                    newMousePosistion.Y = mousePosition.Y;
                }
                // Beyond the canvas size minus the point's size, the coordinate jumps to the full
                // canvas size; with canvas width 1000 and point width 10, X 995 becomes 1000.
                if (mousePosition.X > Editor.CanvasWidth - controlPointVM.Width)
                {
                    newMousePosistion.X = Editor.CanvasWidth;
                }
                if (mousePosition.Y > Editor.CanvasHeight - controlPointVM.Height)
                {
                    newMousePosistion.Y = Editor.CanvasHeight;
                }

                controlPointVM.ConnectorVM.Connector.Points[controlPointVM.Index] = newMousePosistion.ToSimPoint();
            }
        }

        public override void HandleMouseUp(object sender, MouseEventArgs e)
        {
            Editor.DragOperation = null;
        }
    }
}
