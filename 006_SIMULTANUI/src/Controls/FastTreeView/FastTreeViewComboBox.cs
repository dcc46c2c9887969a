/*
 * A drop-down control that shows a FastTreeView in a popup and keeps a single SelectedItem. When
 * the tree reports a mouse-driven selection, the first selected tree item becomes SelectedItem and
 * the drop-down closes. Each change of SelectedItem walks the whole ItemsSource hierarchy and sets
 * IsSelected on the view models, so exactly the chosen node is marked selected. HasItems is
 * recomputed whenever ItemsSource is replaced. The template must provide parts named
 * PART_ProjectTree and Popup; without both, no handlers are attached and the tree selection never
 * reaches SelectedItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    public class FastTreeViewComboBox : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
                DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(FastTreeViewComboBox),
                    new PropertyMetadata(null, new PropertyChangedCallback(ItemsSource_Changed)));
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.Register("IsSelectable", typeof(bool), typeof(FastTreeViewComboBox), new PropertyMetadata(true));
        public bool IsSelectable
        {
            get { return (bool)GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(FastTreeViewComboBox),
                new PropertyMetadata(null, new PropertyChangedCallback(SelectedItem_Changed)));
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set
            {
                // The guard only covers assignments through this CLR property, such as
                // FastTree_MultiSelectionChanged. With IsSelectable false, picking an item in the
                // tree leaves SelectedItem unchanged but still closes the drop-down.
                if (this.IsSelectable)
                    SetValue(SelectedItemProperty, value);
            }
        }

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(FastTreeViewComboBox),
                new PropertyMetadata(false));
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public static readonly DependencyProperty HasItemsProperty =
            DependencyProperty.Register("HasItems", typeof(bool), typeof(FastTreeViewComboBox),
                new PropertyMetadata(false));
        public bool HasItems
        {
            get { return (bool)GetValue(HasItemsProperty); }
            set { SetValue(HasItemsProperty, value); }
        }

        private static void ItemsSource_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mytreeview = (FastTreeViewComboBox)d;
            // Checks only whether a first element exists, and only when ItemsSource is replaced.
            // Items added to the same collection later do not update HasItems.
            mytreeview.HasItems = (mytreeview.ItemsSource != null && mytreeview.ItemsSource.GetEnumerator().MoveNext());
        }

        private static void SelectedItem_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mytreeview = (FastTreeViewComboBox)d;
            // A new value that is not an IFastTreeViewVM becomes null here, and SelectItem then
            // clears IsSelected on every node.
            SelectItem(mytreeview.ItemsSource, e.NewValue as IFastTreeViewVM);
        }

        /// <summary>
        /// Recursively visits every IFastTreeViewVM in the hierarchy, clearing IsSelected on any
        /// selected node other than the target and setting it on the target. Matching is by
        /// reference. For example, with A selected and child B chosen, A is cleared and B is set.
        /// Elements that do not implement IFastTreeViewVM are skipped together with their subtrees.
        /// </summary>
        private static void SelectItem(IEnumerable items, IFastTreeViewVM selectedItem)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    var oldItem = (item as IFastTreeViewVM);
                    if (oldItem != null)
                    {
                        if (oldItem.IsSelected && oldItem != selectedItem)
                            oldItem.IsSelected = false;

                        if (oldItem == selectedItem)
                            oldItem.IsSelected = true;

                        SelectItem(oldItem.Children, selectedItem);
                    }
                }
            }
        }

        private Popup popup;
        private FastTreeView fastTree;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.fastTree = GetTemplateChild("PART_ProjectTree") as FastTreeView;
            this.popup = GetTemplateChild("Popup") as Popup;
            if (fastTree != null && this.popup != null)
            {
                this.fastTree.MultiSelectionChanged += FastTree_MultiSelectionChanged;
                this.popup.Opened += Popup_Opened;
            }
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            // The placement target is reset on every opening, before the tree takes keyboard
            // focus.
            this.popup.PlacementTarget = this;
            this.fastTree.Focus();
        }

        private void FastTree_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            // FastTreeViewListBox reports MouseLeftButtonDown and MouseLeftButtonUp for clicks and
            // ItemSelectionChangedFinished otherwise. Only the mouse reasons update SelectedItem
            // and close the drop-down, so keyboard or programmatic selection changes leave it
            // open.
            if (e.Reason != MultiSelectionChangedReason.ItemSelectionChangedFinished)
            {
                SelectedItem = this.fastTree.SelectedItems.FirstOrDefault();
                IsDropDownOpen = false;
            }
        }
    }
}
