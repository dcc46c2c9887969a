/*
 * Shared base for drags that reposition a port; it holds the port view model being moved and
 * leaves move handling to each variant.
 */
using System.Windows;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Adjust the port position of a block
    /// </summary>
    public abstract class BasePortPositioningDragOperation : BaseDragOperation
    {
        public abstract override void HandleMouseMove(object sender, System.Windows.Input.MouseEventArgs e, System.Windows.Threading.Dispatcher dispatcher, System.Windows.Point mousePosition);

        public BaseNetworkEditorPort PortVM { get; }

        public BasePortPositioningDragOperation(SimNetworkEditorWidgetVM editor, BaseNetworkEditorPort portVM) : base(editor)
        {
            this.PortVM = portVM;
        }
    }
}
