using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Filters;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// The line drawn from a port to the mouse while a new connection is dragged (see <see cref="PortConnectingDragOperation"/>)
    /// </summary>
    public class SimNetworkEditorTemporalLine : BaseNetworkVisualizedElement
    {
        /// <summary>
        /// The line shows no network element
        /// </summary>
        public override ISimNetworkElement NetworkElement => null;

        /// <inheritdoc />
        public override Color Color => Colors.Gray;

        /// <summary>
        /// The thickness of the line, the one of the editor's connectors
        /// </summary>
        public double StrokeThickness => EditorVM.StrokeThickness;

        /// <summary>
        /// The point the line starts at
        /// </summary>
        public Point StartPoint
        {
            get { return this.startPoint; }
            set
            {
                this.startPoint = value;
                this.NotifyPropertyChanged(nameof(StartPoint));
            }
        }
        private Point startPoint;

        /// <summary>
        /// The point the line ends at (follows the mouse)
        /// </summary>
        public Point EndPoint
        {
            get { return this.endPoint; }
            set
            {
                this.endPoint = value;
                this.NotifyPropertyChanged(nameof(EndPoint));
            }
        }
        private Point endPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimNetworkEditorTemporalLine"/> class
        /// </summary>
        /// <param name="startPoint">The point the line starts at</param>
        /// <param name="endPoint">The point the line ends at</param>
        /// <param name="editor">The editor the line is drawn in</param>
        public SimNetworkEditorTemporalLine(Point startPoint, Point endPoint, SimNetworkEditorWidgetVM editor) : base(editor)
        {
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            this.ZIndex = 300;
        }

        /// <inheritdoc />
        public override (bool accepted, DragDropEffects effect, string tooltip) CanDrop(IDataObject data)
        {
            return (false, DragDropEffects.None, string.Empty);
        }

        /// <summary>
        /// The line is not filtered
        /// </summary>
        internal override void UpdateVisibility(List<IFilter> filters)
        {
            this.IsVisible = true;
        }

        /// <summary>
        /// The line takes no mouse input
        /// </summary>
        internal override void HandleMouseDown(object sender, MouseButtonEventArgs e, Point mousePosition)
        {
        }
    }
}
