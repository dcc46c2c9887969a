using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// A control point (bend) of a <see cref="SimNetworkEditorConnector"/>. Shows the point of <see cref="SimNetworkConnector.Points"/>
    /// at the same index as this view model in <see cref="SimNetworkEditorConnector.ControlPoints"/>
    /// </summary>
    public class ConnectorControlPointVM : BaseNetworkVisualizedElement
    {
        #region Properties

        /// <summary>
        /// The connector this control point belongs to
        /// </summary>
        public SimNetworkEditorConnector ConnectorVM { get; }

        /// <inheritdoc />
        public override ISimNetworkElement NetworkElement => ConnectorVM.Connector;

        /// <inheritdoc />
        public override Color Color => ConnectorVM.Color;

        /// <summary>
        /// The index of this control point in the connector's points
        /// </summary>
        public int Index => ConnectorVM.ControlPoints.IndexOf(this);

        /// <summary>
        /// The width of the drawn control point
        /// </summary>
        public double Width => 8.0;

        /// <summary>
        /// The height of the drawn control point
        /// </summary>
        public double Height => 8.0;

        /// <summary>
        /// The top left corner of the drawn control point. The point of the connector lies in its centre
        /// </summary>
        public Point Position
        {
            get
            {
                var point = ConnectorVM.Connector.Points[Index];
                return new Point(point.X - Width / 2, point.Y - Height / 2);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Removes the control point from the connector
        /// </summary>
        public ICommand RemoveControlPointCommand { get; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorControlPointVM"/> class
        /// </summary>
        /// <param name="connector">The connector this control point belongs to</param>
        /// <param name="editor">The editor the connector is drawn in</param>
        public ConnectorControlPointVM(SimNetworkEditorConnector connector, SimNetworkEditorWidgetVM editor) : base(editor)
        {
            this.ConnectorVM = connector;
            this.ZIndex = 200;
            this.HasPosition = true;
            this.RemoveControlPointCommand = new LCommand(x => this.ConnectorVM.RemoveControlPoint(this.Index));
        }

        /// <summary>
        /// Called by the connector when the point of this control point has been replaced
        /// </summary>
        internal void OnNotifyPositionChanged()
        {
            NotifyPropertyChanged(nameof(Position));
        }

        /// <inheritdoc />
        public override (bool accepted, DragDropEffects effect, string tooltip) CanDrop(IDataObject data)
        {
            return (false, DragDropEffects.None, string.Empty);
        }

        /// <summary>
        /// A control point is shown when its connector is shown
        /// </summary>
        internal override void UpdateVisibility(List<IFilter> filters)
        {
            this.IsVisible = ConnectorVM.IsVisible;
        }

        /// <summary>
        /// Pressing the left mouse button starts moving the control point
        /// </summary>
        internal override void HandleMouseDown(object sender, MouseButtonEventArgs e, Point mousePosition)
        {
            if (!ConnectorVM.IsVisible || e.LeftButton != MouseButtonState.Pressed)
                return;

            EditorVM.DragOperation = new ControlPointPositioningDragOperation(this, EditorVM);
        }
    }
}
