/*
 * Code-behind for a 3D viewport that routes mouse and keyboard input to the tool operations held
 * by its view model. A mouse press, release or key press passes through a fixed chain of
 * operations (move, scale, rotate, split, unsplit, draw circle, draw rectangle), and each can mark
 * the event handled, which stops the later links. If no tool claims a left press, a rubber-band
 * selection starts instead: it is drawn as an adorner while the mouse moves and applied on
 * release. Keys that reach the end of the chain are matched against gesture bindings from user
 * settings. Flags record which menus are open, so clicks are ignored or keys are reinterpreted
 * while a menu is up, and a dirty flag defers gizmo updates after camera input until the next
 * render.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Input.Manipulations;
using System.Windows.Media;
using GeometryViewer.Model;
using GeometryViewer.View.Controls;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using HelixToolkit.Wpf.SharpDX;
using SelectionHitMode = HelixToolkit.Wpf.SelectionHitMode;

namespace GeometryViewer.View
{
    public partial class CustomViewport
    {
        /// <summary>
        /// Adorner that draws the rubber-band rectangle. It is null whenever no rectangle is shown:
        /// ShowRectangle creates it lazily and HideRectangle discards it.
        /// </summary>
        private CustomRectangleAdorner rectangleAdorner = null;
        /// <summary>
        /// Viewport-relative point where the rubber band started. It stays the fixed corner of the
        /// rectangle that OnViewportMouseMove rebuilds on every move.
        /// </summary>
        private Point mouseDownPosition;

        /// <summary>
        /// Set by the snap context menu's Opened handler and cleared by its Closed handler. While
        /// it is true, MouseDown and MouseUp ignore input entirely.
        /// </summary>
        private bool isSelectionMenuOpen = false;
        /// <summary>
        /// Set by wheel input or right-button drags and consumed by the next render, so gizmo
        /// updates happen once per camera change.
        /// </summary>
        private bool isGizmoDirty = false;
        /// <summary>
        /// True while the paste-special menu is open. Only then does PreviewKeyDown check the
        /// paste-variant gestures.
        /// </summary>
        private bool isPasteSpecialMenuOpen = false;
        /// <summary>
        /// Pairs presses with releases: MouseUp acts only if MouseDown accepted the press. A
        /// release that follows a view-cube click, or a click that only closed the popup, is
        /// therefore dropped.
        /// </summary>
        private bool mouseWasDown = false;

        /// <summary>
        /// Null when DataContext is not a CustomViewportVM. The handlers below dereference it
        /// directly, so they rely on a matching view model being assigned.
        /// </summary>
        public CustomViewportVM VM => DataContext as CustomViewportVM;

        public CustomViewport()
        {
            InitializeComponent();
            // Copied once at construction, so later changes to the setting are not picked up here.
            this.ViewportControl.ForwardMoveSpeed = UserSettings.Instance.ForwardMoveSpeed;
            // Each time a view model is assigned, the handler hands it the viewport control and
            // subscribes to its selection events.
            this.DataContextChanged += GVViewport_DataContextChanged;

        }

        private void ViewportControl_OnRendered(object sender, System.EventArgs e)
        {
            if (isGizmoDirty)
            {
                //Update Gizmos on render. Otherwise inconsistent movement occurs while moving camera

                Point mousePos = Mouse.GetPosition(this.ViewportControl);
                // Re-evaluates the active scale and move operations against the current mouse
                // position and the moved camera, before the overlay redraws its gizmos.
                VM.ScaleOperation.Transform(mousePos, this.ViewportControl);
                VM.MoveOperation.Transform(mousePos, this.ViewportControl);
                VM.OverlayVM.UpdateGizmos();
                // Cleared so later frames skip this work until the wheel or a right-drag marks the
                // gizmos dirty again.
                isGizmoDirty = false;
            }
        }

        private void Popup_ListView_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The popup closes on any mouse-up inside it, even if no list item was hit.
            SelectionMenuPopup.IsOpen = false;

            var listView = sender as ListView;
            if (listView != null)
            {
                // The hit test returns the innermost visual, such as text inside the item
                // template. The loop climbs parents until it reaches a ListViewItem or runs out of
                // parents at the root.
                var item = VisualTreeHelper.HitTest(listView, e.GetPosition(listView)).VisualHit;
                while (!(item is ListViewItem) && item != null)
                {
                    item = VisualTreeHelper.GetParent(item);
                }
                if (item is ListViewItem)
                {
                    var listViewItem = item as ListViewItem;
                    var vm = DataContext as CustomViewportVM;
                    // With either Shift key held, the candidate's geometry is toggled in the
                    // existing selection; otherwise it is passed to Select with true.
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                        vm.SelectionModel.ToggleSelection((listViewItem.DataContext as View.Viewport.BaseGeometrySelectionCandidateVM).Geometry);
                    else
                        vm.SelectionModel.Select((listViewItem.DataContext as View.Viewport.BaseGeometrySelectionCandidateVM).Geometry, true);
                }
            }
        }

        private void Viewport_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click consumed by the view cube sets a static flag. Clearing it and returning
            // keeps that click from also starting a tool or a rubber band.
            if (ViewCube.ViewCubeClicked)
            {
                ViewCube.ViewCubeClicked = false;
                return;
            }

            // While the snap menu is open the press is ignored completely, and mouseWasDown stays
            // false, so the matching release is ignored too.
            if (!this.isSelectionMenuOpen)
            {
                this.mouseWasDown = true;

                // A click while the overlap popup is open only closes it and starts no tool.
                // mouseWasDown is cleared, so the matching release is ignored by MouseUp.
                if (this.SelectionMenuPopup.IsOpen)
                {
                    this.SelectionMenuPopup.IsOpen = false;
                    this.mouseWasDown = false;
                }
                else if (!this.PART_SnapMenu.IsOpen)
                {
                    // Reached only when neither the overlap popup nor the snap menu is open. Split
                    // and unsplit take this viewport-relative position explicitly for picking.
                    Point mousePosition = e.GetPosition(this.ViewportControl);

                    // Only the left button drives tools. Presses with other buttons still leave
                    // mouseWasDown true but do nothing else here.
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        // The order sets priority: the first operation that sets Handled claims
                        // the press, and every later one, including selection, is skipped. For
                        // example, if the move operation handles the press, scale never sees it.
                        if (!e.Handled) this.VM.MoveOperation.MouseDown(e);
                        if (!e.Handled) this.VM.ScaleOperation.MouseDown(e);
                        if (!e.Handled) this.VM.RotateOperation.MouseDown(e);
                        if (!e.Handled) this.VM.SplitOperation.MouseDown(mousePosition, ViewportControl, e);
                        if (!e.Handled) this.VM.UnsplitOperation.MouseDown(mousePosition, ViewportControl, e);
                        if (!e.Handled) this.VM.DrawCircleOperation.MouseDown(e);
                        if (!e.Handled) this.VM.DrawRectangleOperation.MouseDown(e);

                        // No tool claimed the press, so a zero-size selection rectangle is
                        // anchored at the press point.
                        if (!e.Handled)
                        {
                            this.VM.SelectOperation.SelectionRect = new Rect(e.GetPosition(ViewportControl), new Size(0, 0));
                            this.VM.SelectOperation.SelectionPressed = true;

                            mouseDownPosition = e.GetPosition(ViewportControl);

                            // Capturing the mouse keeps move and up events arriving when the drag
                            // leaves the control, so the rubber band can always be finished.
                            ViewportControl.CaptureMouse();
                        }
                    }
                }
            }
        }

        private void Viewport_MouseMove(object sender, MouseEventArgs e)
        {
            // Uses the same reference element as mouseDownPosition, so the two points form a
            // consistent rectangle.
            Point mousePos = e.GetPosition(ViewportControl);
            OnViewportMouseMove(mousePos);
        }

        private void Viewport_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (ViewCube.ViewCubeClicked)
            {
                ViewCube.ViewCubeClicked = false;
                return;
            }

            // Same rule as MouseDown: input is ignored while the snap menu is open.
            if (this.isSelectionMenuOpen)
                return;

            // Drops releases without an accepted press. The flag is reset here so a second release
            // cannot act on the same press.
            if (!this.mouseWasDown) return;
            this.mouseWasDown = false;

            if (e.ChangedButton == MouseButton.Left)
            {
                // Same priority chain as MouseDown: the first operation that sets Handled stops
                // the others.
                if (!e.Handled) this.VM.MoveOperation.MouseUp(e, ViewportControl);
                if (!e.Handled) this.VM.ScaleOperation.MouseUp(e, ViewportControl);
                if (!e.Handled) this.VM.RotateOperation.MouseUp(e, ViewportControl);
                if (!e.Handled) this.VM.SplitOperation.MouseUp(e);
                if (!e.Handled) this.VM.UnsplitOperation.MouseUp(e);
                // Circle and rectangle drawing get the release even if an earlier operation
                // handled it. Because they can still set Handled, they can suppress the selection
                // step below.
                this.VM.DrawCircleOperation.MouseUp(e, ViewportControl);
                this.VM.DrawRectangleOperation.MouseUp(e, ViewportControl);

                // No operation claimed the release. The rubber band ends, its adorner goes,
                // capture is released and the rectangle is applied. A click without a drag applies
                // the zero-size rectangle from MouseDown.
                if (!e.Handled)
                {
                    this.VM.SelectOperation.SelectionPressed = false;

                    HideRectangle();
                    ViewportControl.ReleaseMouseCapture();

                    this.VM.SelectOperation.Select((Viewport3DX)ViewportControl);
                }
            }
        }

        private void Viewport_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var focus = Keyboard.FocusedElement;

            // Polyline drawing sees every key first, regardless of Handled, before the ordered
            // chain of other operations.
            this.VM.DrawPolylineOperation.KeyDown(e);

            if (!e.Handled) this.VM.MoveOperation.KeyDown(e);
            if (!e.Handled) this.VM.ScaleOperation.KeyDown(e);
            if (!e.Handled) this.VM.RotateOperation.KeyDown(e);
            if (!e.Handled) this.VM.SplitOperation.KeyDown(e);
            if (!e.Handled) this.VM.DrawCircleOperation.KeyDown(e);
            if (!e.Handled) this.VM.DrawRectangleOperation.KeyDown(e);
            if (!e.Handled) this.VM.UnsplitOperation.KeyDown(e);

            // While the paste-special menu is open, four gestures choose a paste variant, and the
            // first match wins. The aligned gesture is null-checked and compared with true, so an
            // unset binding simply never matches.
            if (!e.Handled && this.isPasteSpecialMenuOpen)
            {
                if (UserSettings.PasteSpecialComponentGesture.Matches(this, e))
                {
                    this.VM.CopyPasteOperation.PasteSpecialComponentCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.PasteSpecialAlignedGesture?.Matches(this, e) == true)
                {
                    this.VM.CopyPasteOperation.PasteAlignedCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.PasteSpecialGeometryGesture.Matches(this, e))
                {
                    this.VM.CopyPasteOperation.PasteCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.PasteSpecialInstanceGesture.Matches(this, e))
                {
                    this.VM.CopyPasteOperation.PasteSpecialInstanceCommand.Execute(null);
                    e.Handled = true;
                }

                // The menu closes only when a variant matched. Any other key falls through to the
                // general gestures below, with the menu still open.
                if (e.Handled)
                    this.PasteSpecialMenu.IsOpen = false;
            }

            // General gesture table, checked in order, where the first match wins. If two settings
            // share a key combination, the earlier entry takes it; for example, a
            // PartialMoveGesture equal to MoveGesture would never fire.
            if (!e.Handled)
            {
                if (UserSettings.MoveGesture.Matches(this, e))
                {
                    // The boolean separates a full move (false) from a partial move (true). The
                    // rotate gestures below use the same scheme.
                    this.VM.MoveOperation.Start(this.ViewportControl, false);
                    e.Handled = true;
                }
                else if (UserSettings.PartialMoveGesture.Matches(this, e))
                {
                    this.VM.MoveOperation.Start(this.ViewportControl, true);
                    e.Handled = true;
                }
                else if (UserSettings.ScaleGesture.Matches(this, e))
                {
                    this.VM.ScaleOperation.Start(this.ViewportControl);
                    e.Handled = true;
                }
                else if (UserSettings.RotateGesture.Matches(this, e))
                {
                    this.VM.RotateOperation.Start(this.ViewportControl, false);
                    e.Handled = true;
                }
                else if (UserSettings.PartialRotateGesture.Matches(this, e))
                {
                    this.VM.RotateOperation.Start(this.ViewportControl, true);
                    e.Handled = true;
                }
                else if (UserSettings.ExtrudeGesture.Matches(this, e))
                {
                    this.VM.ExtrudeOperation.Start(this.ViewportControl);
                    e.Handled = true;
                }
                else if (UserSettings.ConnectGesture.Matches(this, e))
                {
                    // Connect and polyline commands receive this control as their parameter, while
                    // the other commands get null.
                    this.VM.ConnectOperation.ConnectCommand.Execute(this);
                    e.Handled = true;
                }
                else if (UserSettings.DrawPolylineGesture.Matches(this, e))
                {
                    this.VM.DrawPolylineOperation.DrawPolylineCommand.Execute(this);
                    e.Handled = true;
                }
                else if (UserSettings.DeleteGesture.Matches(this, e))
                {
                    this.VM.DeleteOperation.Start();
                    e.Handled = true;
                }
                else if (UserSettings.SelectVerticesGesture.Matches(this, e))
                {
                    this.VM.SelectOperation.SelectVerticesCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.SelectEdgesGesture.Matches(this, e))
                {
                    this.VM.SelectOperation.SelectEdgesCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.SelectFacesGesture.Matches(this, e))
                {
                    this.VM.SelectOperation.SelectFacesCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.SelectVolumesGesture.Matches(this, e))
                {
                    this.VM.SelectOperation.SelectVolumesCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.AlignViewGesture.Matches(this, e))
                {
                    this.VM.AlignViewCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.CopyGesture.Matches(this, e))
                {
                    this.VM.CopyPasteOperation.CopyCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.PasteGesture.Matches(this, e))
                {
                    this.VM.CopyPasteOperation.PasteCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.PasteAlignedGesture.Matches(this, e))
                {
                    this.VM.CopyPasteOperation.PasteAlignedCommand.Execute(null);
                    e.Handled = true;
                }
                else if (UserSettings.PasteSpecialGesture.Matches(this, e))
                {
                    // This only opens the menu. The actual paste happens on a later key press,
                    // handled in the paste-special block above.
                    this.PasteSpecialMenu.IsOpen = true;
                    e.Handled = true;
                }
                else if (UserSettings.CreateRelationGesture.Matches(this, e))
                {
                    // Relation creation runs through the parent view model's home ribbon command,
                    // not through an operation of this viewport's view model.
                    this.VM.ParentVM.HomeRibbonVM.CreateRelationCommand.Execute(null);
                    e.Handled = true;
                }
            }

        }

        private void Viewport_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Key releases go to move, scale and rotate without a Handled chain, so each of them
            // always sees every release.
            this.VM.MoveOperation.KeyUp(e);
            this.VM.ScaleOperation.KeyUp(e);
            this.VM.RotateOperation.KeyUp(e);
        }

        private void GVViewport_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is CustomViewportVM)
            {
                CustomViewportVM vm = (CustomViewportVM)this.DataContext;
                // Gives the view model direct access to the control, which it needs for operations
                // that pick or align against the viewport.
                vm.ViewportControl = this.ViewportControl;

                vm.SelectOperation.PropertyChanged += SelectOperation_PropertyChanged;
            }
        }

        private void SelectOperation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ShowSelectionMenu changes are mirrored into the overlap popup; other property
            // changes are ignored.
            if (e.PropertyName == nameof(this.VM.SelectOperation.ShowSelectionMenu))
            {
                this.SelectionMenuPopup.IsOpen = this.VM.SelectOperation.ShowSelectionMenu;
            }
        }

        private void SnapContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            // Clearing this flag lets MouseDown and MouseUp handle clicks again.
            this.isSelectionMenuOpen = false;
            //Restore the focus, to enable keyboard input
            Keyboard.Focus(this.ViewportControl);
        }

        private void SnapContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Blocks viewport mouse handling until the menu closes.
            this.isSelectionMenuOpen = true;
        }

        private void SelectionMenuPopup_Closed(object sender, System.EventArgs e)
        {
            //Restore the focus, to enable keyboard input
            Keyboard.Focus(this.ViewportControl);
        }

        private void PasteSpecialMenu_Opened(object sender, System.EventArgs e)
        {
            // Enables the paste-variant gestures in PreviewKeyDown.
            this.isPasteSpecialMenuOpen = true;
        }

        private void PasteSpecialMenu_Closed(object sender, System.EventArgs e)
        {
            // Keys go back to the general gesture table only.
            this.isPasteSpecialMenuOpen = false;
        }


        /// <summary>
        /// The first call creates and attaches the adorner with the current rectangle. Later calls
        /// only update the existing adorner.
        /// </summary>
        private void ShowRectangle()
        {
            if (this.rectangleAdorner == null)
            {
                // Find the layer that this element belongs to
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.ViewportControl);
                // Create the adorner
                rectangleAdorner = new CustomRectangleAdorner(this.ViewportControl, this.VM.SelectOperation.SelectionRect, Colors.LightGray, Colors.Black, 1, 1, 0, DashStyles.Dash);
                // Add the Adorner to the Adorner layer.
                layer.Add(rectangleAdorner);
            }
            else
            {
                rectangleAdorner.Rectangle = this.VM.SelectOperation.SelectionRect;
                // The hit mode chosen in OnViewportMouseMove selects the second dash style: Touch
                // draws it solid and Inside draws it dashed.
                if (VM.SelectOperation.RangeSelectionMode == SelectionHitMode.Touch)
                    rectangleAdorner.DashStyle2 = DashStyles.Solid; 
                else
                    rectangleAdorner.DashStyle2 = DashStyles.Dash;
                // Forces the adorner to redraw with the new rectangle and style.
                this.rectangleAdorner.InvalidateVisual();
            }
        }

        private void HideRectangle()
        {
            // Can be called when nothing is shown; only an existing adorner is removed from the
            // layer.
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.ViewportControl);

            if (this.rectangleAdorner != null)
            {
                // Remove the adorner from the adorner layer.
                layer.Remove(this.rectangleAdorner);
            }
            // Reset so that the next ShowRectangle builds a fresh adorner.
            this.rectangleAdorner = null;
            // Redraws the viewport so the removed rectangle disappears.
            this.ViewportControl.InvalidateVisual();
        }

        private void AnyTogglebutton_Click(object sender, RoutedEventArgs e)
        {
            //Restore the focus, to enable keyboard input
            Keyboard.Focus(this.ViewportControl);
        }

        private void OnViewportMouseMove(Point mousePos)
        {
            // Drag direction picks the hit mode. For example, a press at X=200 that moves to X=150
            // gives Inside, while a move to X=250 gives Touch. Rect(Point, Point) normalizes the
            // corners, so both directions produce a positive size.
            if (this.VM.SelectOperation.SelectionPressed)
            {

                this.VM.SelectOperation.SelectionRect = new Rect(mouseDownPosition, mousePos);
                if (mousePos.X < mouseDownPosition.X)
                    this.VM.SelectOperation.RangeSelectionMode = SelectionHitMode.Inside;
                else
                    this.VM.SelectOperation.RangeSelectionMode = SelectionHitMode.Touch;

                this.ShowRectangle();
            }

            // Every move is passed to all these operations without a Handled chain, even while a
            // rubber band is being dragged.
            this.VM.MoveOperation.Transform(mousePos, ViewportControl);
            this.VM.ScaleOperation.Transform(mousePos, ViewportControl);
            this.VM.RotateOperation.Transform(mousePos, ViewportControl);
            this.VM.SplitOperation.Move(mousePos, ViewportControl);
            this.VM.UnsplitOperation.Move(mousePos, ViewportControl);
            this.VM.DrawCircleOperation.Transform(mousePos, ViewportControl);
            this.VM.DrawRectangleOperation.Transform(mousePos, ViewportControl);
        }

        private void ViewportControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel input moves the camera, so the gizmos are marked for refresh on the next
            // render instead of being updated here.
            this.isGizmoDirty = true;
        }

        private void ViewportControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A move with the right button pressed also marks the gizmos dirty;
            // ViewportControl_OnRendered does the actual refresh.
            if(e.RightButton == MouseButtonState.Pressed)
                this.isGizmoDirty = true;
        }
    }
}
