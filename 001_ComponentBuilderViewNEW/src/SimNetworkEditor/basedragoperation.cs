/*
 * Common base for the network editor's drag modes: subclasses handle mouse move and mouse up
 * events and work on the editor view model given at construction.
 */
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Utils;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public abstract class BaseDragOperation
    {
        public abstract void HandleMouseMove(object sender, MouseEventArgs e, Dispatcher dispatcher, Point mousePosition);
        public abstract void HandleMouseUp(object sender, MouseEventArgs e);

        public SimNetworkEditorWidgetVM Editor { get; }

        public BaseDragOperation(SimNetworkEditorWidgetVM editor)
        {
            this.Editor = editor;
        }
    }
}
