/*
 * A tree row container with its own mouse handling. A single click on a row that is already
 * selected is deferred until release, so pressing to drag does not collapse a multi-selection. Any
 * click without Ctrl first clears the owner's selection. Dragging past the system threshold runs
 * the start-drag command of the nearest IDragCommandSource ancestor. A right click selects an
 * unselected row, and the context menu is chosen from the owner's ContextMenuSelector by the
 * content's type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.ContextMenuSelectors;
using SIMULTAN.UI.Utils;
using static SIMULTAN.UI.Controls.FastTreeView.FastTreeView;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    public class FastTreeViewListBoxItem : ListBoxItem
    {
        /// <summary>
        /// Role, HasItems, IsSelected and IsEnabled are bound to the row model by
        /// FastTreeViewListBox when it prepares the container.
        /// </summary>
        public static readonly DependencyProperty RoleProperty =
            DependencyProperty.Register("Role", typeof(FastTreeViewItemRole), typeof(FastTreeViewListBoxItem),
                new PropertyMetadata(FastTreeViewItemRole.None));
        public FastTreeViewItemRole Role
        {
            get { return (FastTreeViewItemRole)GetValue(RoleProperty); }
            set { SetValue(RoleProperty, value); }
        }

        public static readonly DependencyProperty HasItemsProperty =
            DependencyProperty.Register("HasItems", typeof(bool), typeof(FastTreeViewListBoxItem),
                new PropertyMetadata(false));
        public bool HasItems
        {
            get { return (bool)GetValue(HasItemsProperty); }
            set { SetValue(HasItemsProperty, value); }
        }

        /// <summary>
        /// Defaults to true, and nothing in this class changes it.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(FastTreeViewListBoxItem),
                new PropertyMetadata(true));
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public static readonly DependencyProperty BackgroundOpacityMaskProperty =
            DependencyProperty.Register("BackgroundOpacityMask", typeof(Brush), typeof(FastTreeViewListBoxItem));
        public Brush BackgroundOpacityMask
        {
            get { return (Brush)GetValue(BackgroundOpacityMaskProperty); }
            set { SetValue(BackgroundOpacityMaskProperty, value); }
        }

        public FastTreeView Owner { get; private set; }

        public double Indent { get; set; }

        public FastTreeViewListBoxItem(FastTreeView owner)
        {
            this.Owner = owner;
        }

        /// <summary>
        /// Set when a single click lands on an already selected row, so the release performs the
        /// selection handling instead of the press.
        /// </summary>
        private bool deferSelection;
        /// <summary>
        /// Where the last left press happened relative to this row. It is cleared once a drag
        /// starts or the mouse moves without the left button.
        /// </summary>
        private Point? dragStartPoint;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            dragStartPoint = e.GetPosition(this);
            // Double clicks (ClickCount 2 or more) go straight to selection handling even on a
            // selected row.
            if (e.ClickCount == 1 && IsSelected)
            {
                deferSelection = true;
                e.Handled = true;
                return;
            }
            NotifyMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (deferSelection)
            {
                try
                {
                    // The release replays the deferred press handling. The finally block clears
                    // the flag even if that handling throws.
                    NotifyMouseLeftButtonDown(e);
                }
                finally
                {
                    deferSelection = false;
                }
            }
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Moving the mouse with the left button down past the system drag distance from the press
        /// starts a drag: the StartDragCommand of the nearest <see cref="IDragCommandSource"/>
        /// ancestor is executed.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Any move without the left button pressed drops the start point, so a drag needs a
            // fresh press on this row.
            if (dragStartPoint is Point start && e.LeftButton == MouseButtonState.Pressed)
            {
                var offset = e.GetPosition(this) - start;
                // Either axis alone is enough. For example, an offset of (5, 1) starts a drag
                // whenever MinimumHorizontalDragDistance is below 5.
                if (Math.Abs(offset.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(offset.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Clearing both fields allows only one drag per press, and the release that
                    // ends the drag does not apply a deferred selection.
                    dragStartPoint = null;
                    deferSelection = false;

                    // If no ancestor implements IDragCommandSource, the command stays null and
                    // nothing runs.
                    DependencyObject parent = VisualTreeHelper.GetParent(this);
                    while (parent != null && !(parent is IDragCommandSource))
                        parent = VisualTreeHelper.GetParent(parent);

                    var command = (parent as IDragCommandSource)?.StartDragCommand;
                    if (command != null && command.CanExecute(null))
                        command.Execute(null);
                }
            }
            else
                dragStartPoint = null;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Leaving the row drops a pending deferred selection, so the release does not apply
            // it.
            deferSelection = false;
            base.OnMouseLeave(e);
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            // A right click on an unselected row selects it first, clearing other rows unless Ctrl
            // is held. A right click on a selected row keeps the current multi-selection for the
            // context menu.
            if (!IsSelected)
            {
                NotifyMouseLeftButtonDown(e);
            }
            base.OnPreviewMouseRightButtonDown(e);
        }

        private void NotifyMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Ctrl extends the selection instead of replacing it. The base handler then selects
            // this row, even when called with right-button arguments.
            if (!Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                Owner.DeselectAll();
            }
            base.OnMouseLeftButtonDown(e);
        }


        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            base.OnContextMenuOpening(e);

            var parentDTTextbox = XamlUtils.FindParent<DTTextBoxBase>(e.OriginalSource as DependencyObject);
            // Skipped when the click comes from inside a DTTextBoxBase whose own context menu is
            // open.
            if (parentDTTextbox == null || !parentDTTextbox.IsContextMenuOpen)
            {
                if (Owner.ContextMenuSelector != null)
                {
                    // Content must be non-null here, since its runtime type selects the menu.
                    var menu = Owner.ContextMenuSelector.GetMenu(this.Content.GetType());
                    if (menu != null)
                    {
                        menu.DataContext = this.Content;
                        menu.PlacementTarget = this;
                        menu.IsOpen = true;
                        Owner.NotifyListContextMenuOpening(this, new TreeViewContextEventArgs(e, menu));

                        // Marking the event handled keeps the row's default context menu from
                        // opening as well.
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
