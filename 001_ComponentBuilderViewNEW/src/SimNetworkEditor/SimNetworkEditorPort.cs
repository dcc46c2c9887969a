/*
 * Wraps a SimNetworkPort as an editor element attached to a block element. It takes its screen
 * position from the port's stored position, works out which side of the parent block it sits on,
 * and places new ports along the left (input) or right (output) edge. It listens to the parent
 * element's PropertyChanged so that size changes re-snap bottom and right ports and re-raise
 * Position and Rotation; Dispose detaches that handler. Its commands remove the port, asking first
 * when the component is placed in several network elements, remove its connections, or hand
 * repositioning to the parent element. A mouse-down selects the port and, if the port is
 * unconnected, starts a connecting drag with a temporary line.
 */
using ComponentBuilder.ViewNEW.SimNetworkEditor.DragOperations;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Represents a port on a block a <see cref="SimNetworkEditorPort"/> element
    /// </summary>
    public class SimNetworkEditorPort : BaseNetworkEditorPort
    {
        /// <summary>
        /// Owning editor block element: its PropertyChanged drives repositioning, and its
        /// BlockElement.Ports is the collection the port is removed from.
        /// </summary>
        internal BaseNetworkEditorBlockElement ParentNetworkElement { get; }

        /// <inheritdoc/>
        public override Color Color => Port.Color.ToColor();

        /// <summary>
        /// Gets of sets the name of the component instance if there is one
        /// </summary>
        public string ComponentInstanceComponentName
        {
            get => Port.ComponentInstance?.Component.Name;
            // Writes only when an instance exists and the name differs, but the notification is
            // raised in every case, so bound views re-read even when nothing changed.
            set
            {
                if (Port.ComponentInstance != null && Port.ComponentInstance.Component.Name != value)
                    Port.ComponentInstance.Component.Name = value;

                NotifyPropertyChanged(nameof(ComponentInstanceComponentName));
            }
        }

        /// <inheritdoc/>
        public override PortPlacementEnum RelPlacement
        {
            // The block rectangle is widened outward by the port width on top and left, and the
            // port's distance to each of the four edge lines is measured; the nearest edge wins.
            // Example: block 100x50, port width 12, port at (100,20) gives top 32, bottom 30, left
            // 112, right 0, so Right. OrderBy is stable, so ties resolve in Top, Bottom, Left,
            // Right order.
            get
            {
                // Without a parent element there is no rectangle to measure against, so Top is
                // returned.
                if (Port.ParentNetworkElement == null)
                    return PortPlacementEnum.Top;

                var tl = new SimPoint(-Width, -Width);
                var bl = new SimPoint(-Width, Port.ParentNetworkElement.Height);
                var tr = new SimPoint(Port.ParentNetworkElement.Width, -Width);
                var br = new SimPoint(Port.ParentNetworkElement.Width, Port.ParentNetworkElement.Height);

                var pos = this.Position;
                var el = SnapPointToEdge.GetClosestPointOnPolyline(new[] { tl, tr, br, bl }, pos.ToSimPoint());

                var distances = new List<(double distance, PortPlacementEnum placement)>();

                //Top
                var topPt = SnapPointToEdge.GetClosestPointOnLine(tl, tr, pos.ToSimPoint());
                distances.Add(((topPt - pos.ToSimPoint()).Length, PortPlacementEnum.Top));

                //Bottom
                var bottomPt = SnapPointToEdge.GetClosestPointOnLine(bl, br, pos.ToSimPoint());
                distances.Add(((bottomPt - pos.ToSimPoint()).Length, PortPlacementEnum.Bottom));

                //Left
                var leftPt = SnapPointToEdge.GetClosestPointOnLine(tl, bl, pos.ToSimPoint());
                distances.Add(((leftPt - pos.ToSimPoint()).Length, PortPlacementEnum.Left));

                //Right
                var rightPt = SnapPointToEdge.GetClosestPointOnLine(tr, br, pos.ToSimPoint());
                distances.Add(((rightPt - pos.ToSimPoint()).Length, PortPlacementEnum.Right));

                return distances.OrderBy(p => p.distance).First().placement;
            }
        }

        #region Visualization
        /// <summary>
        /// Points to be drawn for Port. If not set, draws an Ellipse
        /// </summary>
        public override List<Point> Points => new List<Point> { new Point(0, 0), new Point(8, 0), new Point(12, 5), new Point(8, 10), new Point(0, 10) };

        /// <inheritdoc/>
        public override double Height
        {
            // For the fixed five-point outline the scan ends with 10: the value is updated at X 8,
            // 12 and 8 and left unchanged at X 0.
            get
            {
                var height = 0.0;
                for (int i = 0; i < Points.Count; i++)
                {
                    if (Points[i].X > height)
                        height = Points[i].Y;
                }

                return height;
            }
        }

        /// <inheritdoc/>
        public override double Width
        {
            // Largest X among the outline points, which is 12 for the fixed outline; RelPlacement
            // and SetPortPosition use it as the outward offset from the block edges.
            get
            {
                var width = 0.0;
                for (int i = 0; i < Points.Count; i++)
                {
                    if (Points[i].X > width)
                        width = Points[i].X;
                }

                return width;
            }
        }

        /// <summary>
        /// Get, wether a <see cref="Component">Component</see> is associated with the <see cref="SimNetworkEditorPort">Port</see> or not
        /// </summary>
        public bool HasComponent
        {
            get
            {
                if (Port.ComponentInstance != null)
                    return true;
                return false;
            }
        }

        /// <inheritdoc/>
        public override Point Position => GetPosition();

        #endregion Visualization

        #region Commands

        /// <summary>
        /// Starts Port Positioning
        /// </summary>
        public LCommand StartPortPositioningCommand { get; }
        #endregion Commands

        #region constructors

        /// <summary>
        /// Creates a new instance of the <see cref="SimNetworkEditorPort">Port</see> class
        /// </summary>
        /// <param name="parentNetworkElement">Network element containing the port</param>
        /// <param name="port">Port data</param>
        /// <param name="editor">The <see cref="SimNetworkEditorWidgetVM">Editor view model</see></param>
        public SimNetworkEditorPort(BaseNetworkEditorBlockElement parentNetworkElement, SimNetworkPort port, SimNetworkEditorWidgetVM editor) : base(editor, port)
        {
            // Must be assigned before the subscription and before SetPortPosition, which reads the
            // parent's Ports and Width.
            this.ParentNetworkElement = parentNetworkElement;

            this.HasPosition = true;
            // Paired with the unsubscription in Dispose; without it the parent element would keep
            // this port alive.
            this.ParentNetworkElement.PropertyChanged += ParentNetworkElement_PropertyChanged;

            this.RemovePortCommand = new LCommand(
                (x) => OnRemovePortCommand(),
                (x) => OnRemovePortCommand_CanExecute()
                );

            this.RemoveConnectionCommand = new LCommand(
                (x) => OnRemoveConnectionCommand(),
                (x) => OnRemoveConnectionCommand_CanExecute()
                );

            this.StartPortPositioningCommand = new LCommand(
                (x) => OnStartPortPositioningCommand(),
                (x) => OnStartPortPositioningCommand_CanExecute()
                );

            // Visibility comes from the editor's current filters before any position is computed.
            this.UpdateVisibility(EditorVM.ActiveFilters);
            // Runs last because it needs Width, Height and the parent; it acts only on a port
            // still at the origin.
            this.SetPortPosition();
        }


        private void ParentNetworkElement_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Width or Height changes re-snap the port. Position and Rotation are re-raised on any
            // parent change because both depend on the parent's geometry.
            if (Port.ParentNetworkElement != null)
            {
                if (e.PropertyName == nameof(SimNetworkBlock.Width) || e.PropertyName == nameof(SimNetworkBlock.Height))
                    UpdatePortPosition();
                NotifyPropertyChanged(nameof(Position));
                NotifyPropertyChanged(nameof(Rotation));
            }
        }

        /// <inheritdoc/>
        protected override void OnPortPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // HasComponent reads Port.ComponentInstance, so any port property change re-raises it
            // before the base handling runs.
            NotifyPropertyChanged(nameof(HasComponent));
            base.OnPortPropertyChanged(e);
        }

        #endregion constructors

        private void SetPortPosition()
        {
            // The origin is treated as "not yet placed". Sibling ports already on this port's side
            // (inputs left, outputs right) are gathered and sorted top to bottom.
            if (Port.Position == new SimPoint(0, 0))
            {
                var elements = ParentNetworkElement.Ports
                    .Where(x => x.RelPlacement == (Port.PortType == PortType.Input ? PortPlacementEnum.Left : PortPlacementEnum.Right))
                    .Select(p => p.Position)
                    .OrderBy(t => t.Y)
                    .ToList();

                // With no sibling, an input snaps the origin onto the left line x = -Width, so
                // (-12, 0) for width 12. An output snaps (blockWidth, 0) onto the right line,
                // which gives that point unchanged, e.g. (100, 0).
                if (elements.Count == 0)
                {
                    if (Port.PortType == PortType.Input)
                    {
                        var ptOrgin = new SimPoint(0, 0);
                        var tl = new SimPoint(-this.Width, -this.Width);
                        var bl = new SimPoint(-this.Width, Port.ParentNetworkElement.Height);
                        var pt = SnapPointToEdge.GetClosestPointOnPolyline(new[] { bl, tl }, ptOrgin);

                        Port.Position = pt;
                    }

                    else
                    {
                        var ptOrgin = new SimPoint(ParentNetworkElement.Width, 0);
                        var tr = new SimPoint(Port.ParentNetworkElement.Width, -this.Width);
                        var br = new SimPoint(Port.ParentNetworkElement.Width, Port.ParentNetworkElement.Height);
                        var pt = SnapPointToEdge.GetClosestPointOnPolyline(new[] { tr, br }, ptOrgin);

                        Port.Position = pt;
                    }


                }

                else
                {
                    // The loop stops at the first sibling followed by a gap larger than Width, or
                    // else at the last sibling. The port goes Height + 2 below that sibling at the
                    // same X, e.g. a sibling at Y 0 with Height 10 gives Y 12.
                    int i = 0;
                    for (; i < elements.Count() - 1; i++)
                    {
                        if (elements[i + 1].Y - elements[i].Y > this.Width)
                        {
                            Port.Position = new SimPoint(elements[i].X, elements[i].Y + this.Height + 2);
                            break;
                        }
                    }

                    Port.Position = new SimPoint(elements[i].X, elements[i].Y + this.Height + 2);
                }
            }
        }

        private void UpdatePortPosition()
        {
            // Only placed ports move. The top and left lines sit at -Width and do not depend on
            // block size, so only bottom and right ports need re-pinning. Example: a bottom port
            // at (30,50) on a 100-wide block that grows to height 80 still measures nearest Bottom
            // and becomes (30,80).
            if (Port.Position != new SimPoint(0, 0))
            {
                var x = Port.Position.X;
                var y = Port.Position.Y;

                switch (RelPlacement)
                {
                    case PortPlacementEnum.Bottom:
                        if (Port.Position.Y < ParentNetworkElement.Height || Port.Position.Y > ParentNetworkElement.Height)
                            y = ParentNetworkElement.Height;
                        Port.Position = new SimPoint(x, y);
                        break;

                    case PortPlacementEnum.Right:
                        if (Port.Position.X < ParentNetworkElement.Width || Port.Position.X > ParentNetworkElement.Width)
                            x = ParentNetworkElement.Width;
                        Port.Position = new SimPoint(x, y);
                        break;
                }
            }
        }

        private Point GetPosition()
        {
            return Port.Position.ToPoint();
        }

        private void OnStartPortPositioningCommand()
        {
            this.StartPortPositioning();
        }

        private bool OnStartPortPositioningCommand_CanExecute()
        {
            return true;
        }

        /// <inheritdoc/>
        protected override void OnRemovePortCommand()
        {
            // The warning path runs only when both the parent element and the port carry component
            // instances. It collects every network placement of the parent's component, together
            // with the distinct networks and network elements involved.
            if (Port.ParentNetworkElement is IElementWithComponent comp && comp.ComponentInstance != null && Port.ComponentInstance != null)
            {
                List<SimInstancePlacementSimNetwork> placements = new List<SimInstancePlacementSimNetwork>();
                List<SimNetwork> networks = new List<SimNetwork>();
                List<BaseSimNetworkElement> networkElements = new List<BaseSimNetworkElement>();

                foreach (var r in comp.ComponentInstance.Component.Instances
                    .Where(i => i.Placements.Any(p => p is SimInstancePlacementSimNetwork))
                    .Select(t => t.Placements))
                {
                    foreach (var p in r)
                    {
                        if (p is SimInstancePlacementSimNetwork plc)
                        {
                            placements.Add(plc);

                            if (plc.NetworkElement is BaseSimNetworkElement bse)
                            {
                                if (!networks.Contains(bse.ParentNetwork))
                                    networks.Add(bse.ParentNetwork);

                                networkElements.Add(bse);
                            }
                        }
                    }
                }

                // Splits the elements into those in this network other than this block, those in
                // other networks, and the other networks themselves, for the counts in the
                // message.
                var networkElementsInThis = networkElements.Where(b => b.ParentNetwork == Port.ParentNetworkElement.ParentNetwork && b != Port.ParentNetworkElement);
                var networkElementsElsewhere = networkElements.Where(b => b.ParentNetwork != Port.ParentNetworkElement.ParentNetwork);
                var networkElsewhere = networks.Where(t => t != Port.ParentNetworkElement.ParentNetwork);


                string message = null;
                string inThisNetwork = "";
                string elseWhere = "";
                string comps = "";

                // The location parts stay empty unless there are placements and matching elements.
                // The component part is always formatted.
                if (placements.Count > 0)
                {
                    if (networkElementsInThis.Count() > 0)
                        inThisNetwork = string.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSINTHIS, networkElementsInThis.Count());

                    if (networkElementsElsewhere.Count() > 0 && networkElsewhere.Count() > 0)
                        elseWhere = string.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSELSEWHERE,
                            networkElementsElsewhere.Count(), networkElsewhere.Count());
                }
                comps = string.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS_COMPEFFECTED, comp.ComponentInstance.Component.Name);

                // A confirmation is asked only when there is more than one placement. If no
                // IMessageService is registered, the result is null, which is not OK, so the
                // removal is cancelled.
                if (placements.Count > 1)
                {
                    message = string.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS,
                        comps,
                        inThisNetwork,
                        elseWhere);

                    var delete = EditorVM.ServicesProvider.GetService<IMessageService>()
                        ?.ShowMessage(message, MessageBoxButton.OKCancel, MessageBoxResult.Cancel, Lang.CM_WARNING, MessageType.Warning);
                    if (delete != MessageBoxResult.OK) return;
                }
            }

            // Connections are removed before the port leaves its block's Ports collection.
            Port.RemoveConnections();
            ParentNetworkElement.BlockElement.Ports.Remove(Port);
        }

        /// <inheritdoc/>
        protected override bool OnRemovePortCommand_CanExecute()
        {
            return true;
        }

        /// <inheritdoc/>
        protected override void OnRemoveConnectionCommand()
        {
            Port.RemoveConnections();
        }

        /// <inheritdoc/>
        protected override bool OnRemoveConnectionCommand_CanExecute()
        {
            // Enabled only while the port has connections.
            if (Port.IsConnected)
                return true;
            return false;
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Detaches the handler added in the constructor before the base cleanup.
            ParentNetworkElement.PropertyChanged -= ParentNetworkElement_PropertyChanged;
            base.Dispose(disposing);
        }

        /// <inheritdoc/>
        public override (bool accepted, DragDropEffects effect, string tooltip) CanDrop(IDataObject data)
        {
            return (false, default, string.Empty);
        }

        /// <inheritdoc/>
        internal override void UpdateVisibility(List<IFilter> filters)
        {
            // The port is visible when any filter matches its parent network element. With an
            // empty filter list it is hidden and also deselected.
            foreach (IFilter f in filters)
            {
                if (f.IsMatch(Port.ParentNetworkElement))
                {
                    IsVisible = true;
                    return;
                }
            }

            IsSelected = false;
            IsVisible = false;
        }

        /// <summary>
        /// Starts the Port positioning process
        /// </summary>
        public void StartPortPositioning()
        {
            ParentNetworkElement.StartPortPositioning(this);
        }

        /// <inheritdoc/>
        internal override void HandleMouseDown(object sender, MouseButtonEventArgs e, Point mousePosition)
        {
            // Hidden ports ignore clicks.
            if (!IsVisible)
                return;

            // A double click starts repositioning instead of selecting or dragging.
            if (e.ClickCount > 1)
            {
                StartPortPositioning();
                return;
            }

            // Left Ctrl or Left Shift adds the port to the selection; otherwise the selection is
            // replaced.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.LeftShift))
                EditorVM.SelectElement(this, true);
            else
                EditorVM.SelectElement(this, false);

            // Connected ports are selected but do not start a new connection drag.
            if (Port.IsConnected)
                return;

            // The temporary line starts with zero length at the mouse point; the connecting drag
            // operation stretches it and owns it from here.
            var tempLine = new SimNetworkEditorTemporalLine(new Point(mousePosition.X, mousePosition.Y), new Point(mousePosition.X, mousePosition.Y), EditorVM);
            EditorVM.VisualizedElements.Add(tempLine);
            EditorVM.DragOperation = new PortConnectingDragOperation(tempLine, Port, EditorVM);
        }
    }
}
