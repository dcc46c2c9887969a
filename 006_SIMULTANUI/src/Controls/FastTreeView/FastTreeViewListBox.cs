/*
 * The list box that shows the flattened tree rows (FastTreeViewItem) and pushes its selection into
 * the rows' view models. In multi-selection modes each selection change is compared with a saved
 * snapshot, so only items that left or joined the selection get IsSelected written. Every
 * selection change is forwarded to ParentControl as a MultiSelectionChanged notification. During a
 * left-button press the reason is MouseLeftButtonDown, and a MouseLeftButtonUp follow-up is sent
 * on release; otherwise the reason is ItemSelectionChangedFinished. ParentControl must be set
 * before the template is applied and before any selection change. Containers are
 * FastTreeViewListBoxItem instances bound to the row model.
 */
using SIMULTAN.UI.Controls.ContextMenuSelectors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using static SIMULTAN.UI.Controls.FastTreeView.FastTreeView;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    public class FastTreeViewListBox : ListBox, INotifyPropertyChanged
    {
        /// <summary>
        /// When false, OnSelectionChanged still refreshes its snapshot but writes nothing to the
        /// view models.
        /// </summary>
        internal bool HandleSelectionChanged { get; set; } = true;
        public FastTreeView ParentControl { get; set; }
        /// <summary>
        /// True between a preview left press and either its release or the mouse leaving the list.
        /// It decides which notification reason a selection change reports.
        /// </summary>
        public bool MouseLeftDown { get; private set; }

        /// <summary>
        /// Records that the selection changed during the current press, or that a handler asked for
        /// a resend, so the release sends one MouseLeftButtonUp notification.
        /// </summary>
        private bool hasSelectionChanged;

        private ScrollViewer scrollViewer;

        public FastTreeViewListBox()
        {
            this.GotFocus += FastTreeViewListBox_GotFocus;
            this.LostFocus += FastTreeViewListBox_LostFocus;
        }

        private void FastTreeViewListBox_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocusWithin = false;
        }

        private void FastTreeViewListBox_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocusWithin = true;
        }

        private bool isFocusWithin;

        /// <summary>
        /// Follows the GotFocus and LostFocus routed events, which also arrive when a child element
        /// gains or loses focus.
        /// </summary>
        public bool IsFocusWithin
        {
            get { return isFocusWithin; }
            set { if (isFocusWithin != value) { isFocusWithin = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsFocusWithin")); } }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The selection as it stood after the previous change, used to find which items were
        /// deselected.
        /// </summary>
        private List<FastTreeViewItem> selectedItems = new List<FastTreeViewItem>();

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            MouseLeftDown = true;
            hasSelectionChanged = false;
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            MouseLeftDown = false;

            // A press and release that changed nothing sends no follow-up.
            if (hasSelectionChanged)
            {
                this.ParentControl.NotifyMultiSelectionChanged(new MultiSelectionChangedEventArgs(MultiSelectionChangedReason.MouseLeftButtonUp));
                hasSelectionChanged = false;
            }
        }


        protected override void OnMouseLeave(MouseEventArgs e)
        {
            MouseLeftDown = false;
            base.OnMouseLeave(e);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // In Single mode no view model is written here. Selection reaches them through the
            // two-way IsSelected binding set up in PrepareContainerForItemOverride.
            if (this.SelectionMode != SelectionMode.Single)
            {
                // Every selected item must be a FastTreeViewItem, or the cast throws while
                // enumerating. For example, with a snapshot of {A, B} and a current selection of
                // {B, C}, A is cleared, C is set and B is left alone.
                var currSel = this.SelectedItems.Cast<FastTreeViewItem>();

                if (this.HandleSelectionChanged)
                {
                    //remove all elements that are no longer selected
                    foreach (var removedItem in this.selectedItems.Except(currSel))
                    {
                        var vm = (removedItem.Content as IFastTreeViewVM);
                        if (vm != null && vm.IsSelected)
                            vm.IsSelected = false;
                    }
                }


                // The snapshot is replaced only after the diff, which must still read the previous
                // contents.
                this.selectedItems.Clear();
                this.selectedItems.AddRange(currSel);

                if (this.HandleSelectionChanged)
                {
                    //add all  new selected elements
                    foreach (var selItem in this.selectedItems)
                    {
                        var vm = (selItem.Content as IFastTreeViewVM);
                        if (vm != null && !vm.IsSelected)
                            vm.IsSelected = true;
                    }
                }
            }

            // While the parent is clearing its selection, the intermediate changes produce no
            // notifications.
            if (!this.ParentControl.DeselectionInProgress)
            {
                if (this.MouseLeftDown)
                {
                    this.ParentControl.NotifyMultiSelectionChanged(new MultiSelectionChangedEventArgs(MultiSelectionChangedReason.MouseLeftButtonDown));
                    hasSelectionChanged = true;
                }
                else
                {
                    var args = new MultiSelectionChangedEventArgs(MultiSelectionChangedReason.ItemSelectionChangedFinished);
                    this.ParentControl.NotifyMultiSelectionChanged(args);
                    // A handler can set ResendOnMouseUp to get a MouseLeftButtonUp notification at
                    // the next release, even though this change happened outside a press.
                    if (args.ResendOnMouseUp)
                        hasSelectionChanged = true;
                }
            }
        }

        public override void OnApplyTemplate()
        {
            // The template must contain a ScrollViewer, and ParentControl must be set, or these
            // calls throw.
            scrollViewer = Utils.XamlUtils.FindChild<ScrollViewer>(this, null);
            ParentControl.SetScrollViewer(scrollViewer);

            scrollViewer.LayoutUpdated += ScrollViewer_LayoutUpdated;
        }

        private void ScrollViewer_LayoutUpdated(object sender, EventArgs e)
        {
            // Runs on every layout pass of the scroll viewer, so EnableAsyncContent is turned on
            // again after each layout.
            ParentControl.EnableAsyncContent = true;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new FastTreeViewListBoxItem(this.ParentControl);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is FastTreeViewListBoxItem tvItem)
            {
                if (item is FastTreeViewItem vm)
                {
                    // Indent and Content are copied, not bound, so later changes to them on the
                    // row model do not reach a prepared container.
                    tvItem.Indent = vm.Indent;
                    tvItem.Content = vm.Content;
                    tvItem.DataContext = vm;

                    Binding b = new Binding("Role");
                    b.Source = vm;
                    tvItem.SetBinding(FastTreeViewListBoxItem.RoleProperty, b);


                    b = new Binding("HasItems");
                    b.Source = vm;
                    tvItem.SetBinding(FastTreeViewListBoxItem.HasItemsProperty, b);

                    b = new Binding("IsSelected");
                    b.Source = vm;
                    // TwoWay so that clicking a row writes back into FastTreeViewItem.IsSelected,
                    // which forwards to the view model.
                    b.Mode = BindingMode.TwoWay;
                    tvItem.SetBinding(ListBoxItem.IsSelectedProperty, b);

                    b = new Binding("IsEnabled");
                    b.Source = vm;
                    tvItem.SetBinding(ListBoxItem.IsEnabledProperty, b);
                }
            }
        }
    }
}
