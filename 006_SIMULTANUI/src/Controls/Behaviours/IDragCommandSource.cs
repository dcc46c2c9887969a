using System.Windows.Input;

namespace SIMULTAN.UI.Controls.Behaviours
{
    /// <summary>
    /// An element from which its items can be dragged: the command starts the drag of the selected items
    /// </summary>
    public interface IDragCommandSource
    {
        /// <summary>
        /// Starts dragging the selected items
        /// </summary>
        ICommand StartDragCommand { get; }
    }
}
