/*
 * Serves as the view model for one drawn connector between two ports in the network editor. It
 * builds the polyline from the two port centres, an offset point beside each port and the centres
 * of the intermediate control points. The constructor mirrors Connector.Points into ControlPoints
 * and routes change events from the editor, both ports, their parent elements and the connector
 * into General_PropertyChanged. That handler uses propertyTranslation to re-raise them as Points,
 * Color or StrokeThickness changes. The commands edit Connector.Points and let the collection
 * handler sync the view models, and Dispose detaches every handler and disposes both port view
 * models.
 */
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    public class SimNetworkEditorConnector : BaseNetworkVisualizedElement
    {
        /// <summary>
        /// Maps a property name raised by any subscribed source to the names re-raised here. For
        /// example, a "Position" change on a parent block re-raises Points, so the line redraws
        /// when the block moves.
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(StrokeThickness), new List<string>() { nameof(StrokeThickness) } },
            { nameof(SimNetworkEditorWidgetVM.CanvasHeight), new List<string>() { nameof(Points) } },
            { nameof(SimNetworkEditorWidgetVM.CanvasWidth), new List<string>() { nameof(Points) } },
            { nameof(Color), new List<string>() { nameof(Color) } },
            { "Position", new List<string>() { nameof(Points) } },
        };

        public override Color Color { get => Connector.Color.ToColor(); }
        public double StrokeThickness
        {
            get => EditorVM.StrokeThickness;
        }

        public override ISimNetworkElement NetworkElement => Connector;
        public SimNetworkConnector Connector { get; }
        public BaseNetworkEditorPort StartPortVM { get; }
        public BaseNetworkEditorPort EndPortVM { get; }

        /// <summary>
        /// Rebuilt on every read, so each access allocates a new PointCollection; it is null while
        /// either port has no parent element.
        /// </summary>
        public PointCollection Points => GetPoints();

        /// <summary>
        /// Holds one view model per entry of Connector.Points, at the same index.
        /// </summary>
        public ObservableCollection<ConnectorControlPointVM> ControlPoints { get; }

        public ICommand RemoveConnectorCommand { get; }
        public ICommand AddNewControlPointCommand { get; }

        public SimNetworkEditorConnector(SimNetworkEditorWidgetVM editor, SimNetworkConnector connector, BaseNetworkEditorPort startPort, BaseNetworkEditorPort endPort, double strokeThickness) : base(editor)
        {
            this.Connector = connector;
            this.StartPortVM = startPort;
            this.EndPortVM = endPort;

            this.ControlPoints = new ObservableCollection<ConnectorControlPointVM>();

            // The loop inserts at increasing indices, so three model points produce view models at
            // indices 0, 1 and 2 in model order.
            Connector.Points.CollectionChanged += ControlPoints_CollectionChanged;
            for (int i = 0; i < Connector.Points.Count; i++)
            {
                AddControlPointVM(i);
            }

            // One handler serves all six sources; Dispose must detach each of them again.
            EditorVM.PropertyChanged += General_PropertyChanged;
            StartPortVM.Port.ParentNetworkElement.PropertyChanged += General_PropertyChanged;
            EndPortVM.Port.ParentNetworkElement.PropertyChanged += General_PropertyChanged;
            StartPortVM.PropertyChanged += General_PropertyChanged;
            EndPortVM.PropertyChanged += General_PropertyChanged;
            Connector.PropertyChanged += General_PropertyChanged;

            this.RemoveConnectorCommand = new LCommand((x) => OnRemoveConnectionCommand(), (x) => OnRemoveConnectionCommand_CanExecute());
            this.AddNewControlPointCommand = new LCommand((x) => OnAddNewControlPointCommand(), (x) => true);

            NotifyPropertyChanged(nameof(ControlPoints));
            NotifyPropertyChanged(nameof(Points));
        }

        protected void General_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names not in the translation table are ignored, so unrelated property changes cause
            // no redraw.
            if (propertyTranslation.ContainsKey(e.PropertyName))
                propertyTranslation[e.PropertyName].ForEach(x => NotifyPropertyChanged(x));
        }

        private void ControlPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems.OfType<SimPoint>())
                    {
                        // The insertion index is the item's position in Connector.Points after the
                        // change, which keeps ControlPoints aligned with the model list.
                        var idx = Connector.Points.IndexOf(item);

                        AddControlPointVM(idx);

                        NotifyPropertyChanged(nameof(ControlPoints));
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    foreach (var item in e.NewItems.OfType<SimPoint>())
                    {
                        // A replacement reuses the existing view model and only tells it that its
                        // position changed.
                        this.ControlPoints[this.Connector.Points.IndexOf(item)].OnNotifyPositionChanged();
                        NotifyPropertyChanged(nameof(ControlPoints));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        // The handler is detached before removal, so the removed view model no
                        // longer triggers Points notifications.
                        ControlPoints[e.OldStartingIndex + i].PropertyChanged -= CPVM_PropertyChanged;
                        ControlPoints.RemoveAt(e.OldStartingIndex + i);

                        NotifyPropertyChanged(nameof(ControlPoints));
                        NotifyPropertyChanged(nameof(Points));
                    }
                    break;
                default:
                    // Move and Reset changes of Connector.Points are not handled and throw.
                    throw new NotImplementedException("This type of action is currently not supported");
            }
        }

        private void CPVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(Points));
        }

        private void AddControlPointVM(int index)
        {
            ConnectorControlPointVM cpVM = new ConnectorControlPointVM(this, this.EditorVM);
            this.ControlPoints.Insert(index, cpVM);
            // Any property change on the control point view model makes the connector re-raise
            // Points, so dragging a control point redraws the line.
            cpVM.PropertyChanged += CPVM_PropertyChanged;
        }

        /// <summary>
        /// Picks the polyline segment nearest to the position where the context menu opened and
        /// inserts a model point for it; the collection handler then creates the matching view
        /// model.
        /// </summary>
        private void OnAddNewControlPointCommand()
        {
            //find correct position
            int idx = 0;
            double minLength = double.NaN;
            var mousePosition = EditorVM.MousePositionOnContextMenuOpen;
            for (int i = 0; i < Points.Count - 1; i++)
            {
                var v = GetClosestPointOnLine(Points[i], Points[i + 1], mousePosition) - mousePosition;
                // The strict comparison keeps the earlier segment when two are equally near.
                if (double.IsNaN(minLength) || minLength > v.Length)
                {
                    // Segment i runs from Points[i] to Points[i+1], and Points begins with start
                    // and its offset point. With two control points, Points is start, offset, c0,
                    // c1, offset, end, so the nearest segment i = 2 (c0 to c1) gives idx 1,
                    // inserting between c0 and c1. Segments 0 and 1 both give 0.
                    idx = i - 2 < 0 ? 0 : i - 1;
                    minLength = v.Length;
                }
            }

            // The clamp covers the segment into the end offset. With no control points that
            // segment is i = 2, giving idx 1, which is clamped to 0 on an empty list.
            Connector.Points.Insert(Math.Min(idx, Connector.Points.Count), mousePosition.ToSimPoint());

            NotifyPropertyChanged(nameof(Points));
        }

        private void OnRemoveConnectionCommand()
        {
            // Clears the connections of both ports instead of removing only this connector object.
            Connector.Target.RemoveConnections();
            Connector.Source.RemoveConnections();
        }
        private bool OnRemoveConnectionCommand_CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Removing from the model list goes through the Remove branch of
        /// ControlPoints_CollectionChanged, which drops the matching view model.
        /// </summary>
        internal void RemoveControlPoint(int index)
        {
            this.Connector.Points.RemoveAt(index);
        }

        private PointCollection GetPoints()
        {
            PointCollection points = new PointCollection();

            Point start = new Point();
            Point end = new Point();

            if (EndPortVM.Port.ParentNetworkElement == null ||
               StartPortVM.Port.ParentNetworkElement == null)
                return null;

            //Start Point with offset points
            if (StartPortVM.Port.ParentNetworkElement is SimNetwork && !(StartPortVM is SimNetworkEditorSubnetworkPort))
            {
                // A port's position is taken relative to its parent element, so the parent's
                // position is added and half the port size moves the point to its centre. For
                // example, a parent at (100,50) and a port at (10,20) of size 8x8 give (114,74).
                start = new Point(StartPortVM.Port.ParentNetworkElement.Position.X + StartPortVM.Position.X + StartPortVM.Width / 2, StartPortVM.Port.ParentNetworkElement.Position.Y + StartPortVM.Position.Y + StartPortVM.Height / 2);
            }
            else if (StartPortVM.Port.ParentNetworkElement is SimNetwork && StartPortVM is SimNetworkEditorSubnetworkPort)
            {
                // A subnetwork port's own position is used without adding the parent's. If the
                // parent is neither a network nor a block, start stays at (0,0).
                start = new Point(StartPortVM.Position.X + StartPortVM.Width / 2, StartPortVM.Position.Y + StartPortVM.Height / 2);
            }
            else if (StartPortVM.Port.ParentNetworkElement is SimNetworkBlock)
            {
                start = new Point(StartPortVM.Port.ParentNetworkElement.Position.X + StartPortVM.Position.X + StartPortVM.Width / 2, StartPortVM.Port.ParentNetworkElement.Position.Y + StartPortVM.Position.Y + StartPortVM.Height / 2);
            }

            //End Point with offset points
            if (EndPortVM.Port.ParentNetworkElement is SimNetwork && !(EndPortVM is SimNetworkEditorSubnetworkPort))
            {
                end = new Point(EndPortVM.Port.ParentNetworkElement.Position.X + EndPortVM.Position.X + EndPortVM.Width / 2, EndPortVM.Port.ParentNetworkElement.Position.Y + EndPortVM.Position.Y + EndPortVM.Height / 2);
            }
            else if (EndPortVM.Port.ParentNetworkElement is SimNetwork && EndPortVM is SimNetworkEditorSubnetworkPort)
            {
                end = new Point(EndPortVM.Position.X + EndPortVM.Width / 2, EndPortVM.Position.Y + EndPortVM.Height / 2);
            }
            else if (EndPortVM.Port.ParentNetworkElement is SimNetworkBlock)
            {
                end = new Point(EndPortVM.Port.ParentNetworkElement.Position.X + EndPortVM.Position.X + EndPortVM.Width / 2, EndPortVM.Port.ParentNetworkElement.Position.Y + EndPortVM.Position.Y + EndPortVM.Height / 2);
            }

            points.Add(start);
            // The offset point lies one port width beside the port, so the line leaves the port
            // straight out from its side before turning toward the control points.
            points.Add(prependOffsetPoint(StartPortVM, start));

            for (int i = 0; i < this.ControlPoints.Count; i++)
            {
                points.Add(new Point(this.ControlPoints[i].Position.X + this.ControlPoints[i].Width / 2, this.ControlPoints[i].Position.Y + this.ControlPoints[i].Height / 2));
            }

            points.Add(prependOffsetPoint(EndPortVM, end));
            points.Add(end);

            return points;
        }

        /// <summary>
        /// For ordinary ports the offset points away from the placement side, so Top lowers Y
        /// because WPF's Y axis grows downward. For subnetwork ports it points the opposite way.
        /// The width is used on both axes, and an unknown placement returns the point unchanged.
        /// </summary>
        private Point prependOffsetPoint(BaseNetworkEditorPort portVM, Point start)
        {
            if (portVM is SimNetworkEditorSubnetworkPort)
            {
                switch (portVM.RelPlacement)
                {
                    case PortPlacementEnum.Top: return new Point(start.X, start.Y + portVM.Width);
                    case PortPlacementEnum.Left: return new Point(start.X + portVM.Width, start.Y);
                    case PortPlacementEnum.Bottom: return new Point(start.X, start.Y - portVM.Width);
                    case PortPlacementEnum.Right: return new Point(start.X - portVM.Width, start.Y);
                    default: return start;
                }
            }
            else
            {
                switch (portVM.RelPlacement)
                {
                    case PortPlacementEnum.Top: return new Point(start.X, start.Y - portVM.Width);
                    case PortPlacementEnum.Left: return new Point(start.X - portVM.Width, start.Y);
                    case PortPlacementEnum.Bottom: return new Point(start.X, start.Y + portVM.Width);
                    case PortPlacementEnum.Right: return new Point(start.X + portVM.Width, start.Y);
                    default: return start;
                }
            }
        }

        /// <summary>
        /// Projects p onto the segment with t = ((p - start) · (end - start)) / |end - start|²,
        /// clamped to [0,1]. For start (0,0), end (10,0) and p (4,3), t = 0.4 gives (4,0), while p
        /// (-2,5) gives t &lt; 0 and returns start.
        /// </summary>
        private Point GetClosestPointOnLine(Point start, Point end, Point p)
        {
            double l2 = (start - end).LengthSquared;
            // A zero-length segment returns start and avoids dividing by zero.
            if (l2 == 0.0)
            {
                return start;
            }
            // WPF's Vector * Vector operator is the dot product.
            double t = ((p - start) * (end - start)) / l2;
            if (t < 0.0)
            {
                return start;
            }
            if (t > 1.0)
            {
                return end;
            }
            return start + t * (end - start);
        }

        protected override void Dispose(bool disposing)
        {
            EditorVM.PropertyChanged -= General_PropertyChanged;
            StartPortVM.Port.ParentNetworkElement.PropertyChanged -= General_PropertyChanged;
            EndPortVM.Port.ParentNetworkElement.PropertyChanged -= General_PropertyChanged;
            StartPortVM.PropertyChanged -= General_PropertyChanged;
            EndPortVM.PropertyChanged -= General_PropertyChanged;
            Connector.PropertyChanged -= General_PropertyChanged;

            Connector.Points.CollectionChanged -= ControlPoints_CollectionChanged;

            // The connector also disposes the two port view models passed to its constructor, so
            // they must not be used afterwards.
            EndPortVM.Dispose();
            StartPortVM.Dispose();
            base.Dispose(disposing);
        }

        public override (bool accepted, DragDropEffects effect, string tooltip) CanDrop(IDataObject data)
        {
            // Connectors never accept a drop.
            return (false, DragDropEffects.None, "");
        }

        /// <summary>
        /// The connector is shown if any filter matches the parent of either end, so one block can
        /// be visible while the other is hidden. An empty filter list hides and deselects it.
        /// </summary>
        internal override void UpdateVisibility(List<IFilter> filters)
        {
            foreach (var filter in filters)
            {
                // show connector if one of its blocks matches the filter -> one block can be shown without the other one
                if (filter.IsMatch(this.Connector.Target.ParentNetworkElement) || filter.IsMatch(this.Connector.Source.ParentNetworkElement))
                {
                    this.IsVisible = true;
                    return;
                }
            }

            this.IsSelected = false;
            this.IsVisible = false;
        }

        internal override void HandleMouseDown(object sender, MouseButtonEventArgs e, Point mousePosition)
        {
            // Hidden connectors ignore clicks.
            if (!IsVisible) return;

            // Holding left Ctrl or left Shift passes true to SelectElement; any other click passes
            // false.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.LeftShift))
            {
                EditorVM.SelectElement(this, true);
            }
            else
            {
                EditorVM.SelectElement(this, false);
            }
        }
    }
}
