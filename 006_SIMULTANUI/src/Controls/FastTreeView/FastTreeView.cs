using SIMULTAN.UI.Controls.ContextMenuSelectors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    /// <summary>
    /// A tree view that shows its items as the rows of one virtualizing list: the expanded part of the tree is
    /// flattened into <see cref="FastTreeViewItem"/> rows with an indent. Items implement <see cref="IFastTreeViewVM"/>;
    /// items derived from <see cref="BaseTreeViewItemVM"/> also give their expansion, filter match and scroll requests.
    /// </summary>
    public class FastTreeView : Control
    {
        #region Nested types

        /// <summary>
        /// Event arguments of <see cref="ListContextMenuOpening"/>: the original event and the menu that opens
        /// </summary>
        public class TreeViewContextEventArgs : EventArgs
        {
            /// <summary>
            /// The original context menu event
            /// </summary>
            public ContextMenuEventArgs OriginalArgs { get; }
            /// <summary>
            /// The context menu that opens
            /// </summary>
            public ContextMenu ContextMenu { get; }

            /// <summary>
            /// Creates new event arguments
            /// </summary>
            /// <param name="originalArgs">The original context menu event</param>
            /// <param name="contextMenu">The context menu that opens</param>
            public TreeViewContextEventArgs(ContextMenuEventArgs originalArgs, ContextMenu contextMenu)
            {
                this.OriginalArgs = originalArgs;
                this.ContextMenu = contextMenu;
            }
        }

        /// <summary>
        /// Handler of <see cref="ListContextMenuOpening"/>
        /// </summary>
        /// <param name="sender">The row whose menu opens</param>
        /// <param name="e">The event arguments</param>
        public delegate void TreeViewContextEventHandler(object sender, TreeViewContextEventArgs e);

        /// <summary>
        /// Converts the indent of a row into its left padding
        /// </summary>
        private class IndentToPaddingConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return new Thickness((value is int indent ? indent : 0) * IndentWidth, 0, 0, 0);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region Constants

        /// <summary>
        /// The width of one indent level
        /// </summary>
        internal const double IndentWidth = 20.0;

        #endregion

        #region Properties

        /// <summary>
        /// The root items of the tree
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="ItemsSource"/>
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(FastTreeView),
                new PropertyMetadata(null, (d, e) => ((FastTreeView)d).OnItemsSourceChanged(e.OldValue as IEnumerable, e.NewValue as IEnumerable)));

        /// <summary>
        /// The template of a row's item
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="ItemTemplate"/>
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register(nameof(ItemTemplate), typeof(DataTemplate), typeof(FastTreeView), new PropertyMetadata(null));

        /// <summary>
        /// Chooses the template of a row's item
        /// </summary>
        public DataTemplateSelector ItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="ItemTemplateSelector"/>
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty =
            DependencyProperty.Register(nameof(ItemTemplateSelector), typeof(DataTemplateSelector), typeof(FastTreeView), new PropertyMetadata(null));

        /// <summary>
        /// How many rows can be selected
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="SelectionMode"/>
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register(nameof(SelectionMode), typeof(SelectionMode), typeof(FastTreeView), new PropertyMetadata(SelectionMode.Extended));

        /// <summary>
        /// Chooses the context menu of a row by the type of its item. When null, the tree's own context menu is used
        /// </summary>
        public ContextMenuSelector ContextMenuSelector
        {
            get { return (ContextMenuSelector)GetValue(ContextMenuSelectorProperty); }
            set { SetValue(ContextMenuSelectorProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="ContextMenuSelector"/>
        /// </summary>
        public static readonly DependencyProperty ContextMenuSelectorProperty =
            DependencyProperty.Register(nameof(ContextMenuSelector), typeof(ContextMenuSelector), typeof(FastTreeView), new PropertyMetadata(null));

        /// <summary>
        /// The selected items of the whole tree, collapsed parts included
        /// </summary>
        public IEnumerable<object> SelectedItems
        {
            get { return AllItems(this.ItemsSource).Where(x => x is IFastTreeViewVM vm && vm.IsSelected); }
        }

        /// <summary>
        /// When false, rows do not write their selection into the items
        /// </summary>
        public bool HandleSelectionChanged { get; set; } = true;

        /// <summary>
        /// True while <see cref="DeselectAll"/> runs; selection changes are then not reported
        /// </summary>
        public bool DeselectionInProgress { get; private set; }

        /// <summary>
        /// When true, <see cref="AsyncContentPresenter"/>s in the rows load their content after the layout pass
        /// instead of at once. Set after the first layout, so the first screen is drawn in one pass
        /// </summary>
        public bool EnableAsyncContent { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the selection changed
        /// </summary>
        public event EventHandler<MultiSelectionChangedEventArgs> MultiSelectionChanged;

        /// <summary>
        /// Raised when a row opened the context menu chosen by <see cref="ContextMenuSelector"/>
        /// </summary>
        public event TreeViewContextEventHandler ListContextMenuOpening;

        #endregion

        #region Fields

        private FastTreeViewListBox listBox;
        private FastTreeViewCollection<FastTreeViewItem> rows = new FastTreeViewCollection<FastTreeViewItem>();
        /// <summary>
        /// The row of each shown item
        /// </summary>
        private Dictionary<object, FastTreeViewItem> rowsByItem = new Dictionary<object, FastTreeViewItem>();
        /// <summary>
        /// Everything this tree listens to (collections and items), so the handlers can be removed on a rebuild
        /// </summary>
        private List<INotifyCollectionChanged> observedCollections = new List<INotifyCollectionChanged>();
        private List<object> observedItems = new List<object>();
        private bool rebuildPending = false;
        private Queue<AsyncContentPresenter> asyncContents = new Queue<AsyncContentPresenter>();
        private ScrollViewer scrollViewer;

        #endregion

        /// <summary>
        /// Creates a new <see cref="FastTreeView"/>
        /// </summary>
        public FastTreeView()
        {
            this.listBox = new FastTreeViewListBox();
            this.listBox.ParentControl = this;
            this.listBox.ItemsSource = rows;
            VirtualizingPanel.SetIsVirtualizing(this.listBox, true);
            VirtualizingPanel.SetVirtualizationMode(this.listBox, VirtualizationMode.Recycling);

            this.listBox.SetBinding(ItemsControl.ItemTemplateProperty, new Binding(nameof(ItemTemplate)) { Source = this });
            this.listBox.SetBinding(ItemsControl.ItemTemplateSelectorProperty, new Binding(nameof(ItemTemplateSelector)) { Source = this });
            this.listBox.SetBinding(ListBox.SelectionModeProperty, new Binding(nameof(SelectionMode)) { Source = this });
            this.listBox.ItemContainerStyle = CreateRowStyle();

            AddVisualChild(this.listBox);
            AddLogicalChild(this.listBox);
        }

        #region Visual child

        /// <inheritdoc />
        protected override int VisualChildrenCount => 1;

        /// <inheritdoc />
        protected override Visual GetVisualChild(int index)
        {
            return this.listBox;
        }

        /// <inheritdoc />
        protected override IEnumerator LogicalChildren => new object[] { this.listBox }.GetEnumerator();

        /// <inheritdoc />
        protected override Size MeasureOverride(Size constraint)
        {
            this.listBox.Measure(constraint);
            return this.listBox.DesiredSize;
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            this.listBox.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        /// <summary>
        /// The row template: an expander button (shown when the item has children) beside the item, indented by the row's level
        /// </summary>
        private static Style CreateRowStyle()
        {
            var style = new Style(typeof(FastTreeViewListBoxItem));
            style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));

            var root = new FrameworkElementFactory(typeof(Border));
            root.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));
            root.SetBinding(Border.PaddingProperty, new Binding(nameof(FastTreeViewItem.Indent)) { Converter = new IndentToPaddingConverter() });

            var panel = new FrameworkElementFactory(typeof(DockPanel));
            root.AppendChild(panel);

            var expander = new FrameworkElementFactory(typeof(ToggleButton));
            expander.SetValue(DockPanel.DockProperty, Dock.Left);
            expander.SetValue(FrameworkElement.WidthProperty, 16.0);
            expander.SetValue(ContentControl.ContentProperty, "\u25B8");
            expander.SetValue(Control.BorderThicknessProperty, new Thickness(0));
            expander.SetValue(Control.BackgroundProperty, Brushes.Transparent);
            expander.SetValue(UIElement.FocusableProperty, false);
            expander.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(FastTreeViewItem.HasItems)) { Converter = new BooleanToVisibilityConverter() });
            expander.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(FastTreeViewItem.Content) + "." + nameof(BaseTreeViewItemVM.IsExpanded)) { Mode = BindingMode.TwoWay });
            panel.AppendChild(expander);

            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetValue(FrameworkElement.MarginProperty, new Thickness(2, 0, 0, 0));
            panel.AppendChild(presenter);

            style.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(FastTreeViewListBoxItem)) { VisualTree = root }));

            var selectedTrigger = new Trigger { Property = ListBoxItem.IsSelectedProperty, Value = true };
            selectedTrigger.Setters.Add(new Setter(Control.BackgroundProperty, SystemColors.HighlightBrush));
            style.Triggers.Add(selectedTrigger);
            return style;
        }

        #endregion

        #region Rows

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            Rebuild();
        }

        /// <summary>
        /// Flattens the expanded part of the tree into rows again
        /// </summary>
        private void Rebuild()
        {
            rebuildPending = false;

            foreach (var collection in observedCollections)
                collection.CollectionChanged -= Collection_CollectionChanged;
            observedCollections.Clear();
            foreach (var item in observedItems)
            {
                if (item is INotifyPropertyChanged pc)
                    pc.PropertyChanged -= Item_PropertyChanged;
                if (item is BaseTreeViewItemVM tvi)
                    tvi.BringIntoViewRequested -= Item_BringIntoViewRequested;
            }
            observedItems.Clear();

            this.rows.Clear();
            this.rowsByItem.Clear();
            AddRows(this.ItemsSource, 0);

            bool handle = this.listBox.HandleSelectionChanged;
            this.listBox.HandleSelectionChanged = false;
            this.rows.Notify();
            this.listBox.HandleSelectionChanged = handle;
        }

        private void AddRows(IEnumerable items, int indent)
        {
            if (items == null)
                return;

            if (items is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged += Collection_CollectionChanged;
                observedCollections.Add(collection);
            }

            foreach (var item in items)
            {
                if (item is INotifyPropertyChanged pc)
                    pc.PropertyChanged += Item_PropertyChanged;
                if (item is BaseTreeViewItemVM tvi)
                    tvi.BringIntoViewRequested += Item_BringIntoViewRequested;
                observedItems.Add(item);

                if (item is BaseTreeViewItemVM filtered && !filtered.IsMatch)
                    continue;

                IEnumerable children = (item as IFastTreeViewVM)?.Children;
                var row = new FastTreeViewItem
                {
                    Owner = this,
                    Content = item,
                    Indent = indent,
                    HasItems = children != null && children.Cast<object>().Any(x => !(x is BaseTreeViewItemVM c) || c.IsMatch),
                };
                this.rows.Add(row);
                this.rowsByItem[item] = row;

                if (!(item is BaseTreeViewItemVM expandable) || expandable.IsExpanded)
                    AddRows(children, indent + 1);
                else if (children is INotifyCollectionChanged childCollection)
                {
                    // Collapsed children are still observed, so that HasItems stays right
                    childCollection.CollectionChanged += Collection_CollectionChanged;
                    observedCollections.Add(childCollection);
                }
            }
        }

        /// <summary>
        /// Rebuilds once after all changes of the current dispatcher operation
        /// </summary>
        private void RequestRebuild()
        {
            if (!rebuildPending)
            {
                rebuildPending = true;
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (rebuildPending)
                        Rebuild();
                }), DispatcherPriority.DataBind);
            }
        }

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RequestRebuild();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(BaseTreeViewItemVM.IsExpanded):
                case nameof(BaseTreeViewItemVM.IsMatch):
                case nameof(IFastTreeViewVM.Children):
                    RequestRebuild();
                    break;
                case nameof(IFastTreeViewVM.IsSelected):
                case nameof(IFastTreeViewVM.IsEnabled):
                    if (sender != null && this.rowsByItem.TryGetValue(sender, out var row))
                        row.NotifyPropertyChanged(e.PropertyName);
                    break;
            }
        }

        private void Item_BringIntoViewRequested(object sender, EventArgs e)
        {
            if (this.rowsByItem.TryGetValue(sender, out var row))
                this.listBox.ScrollIntoView(row);
        }

        private static IEnumerable<object> AllItems(IEnumerable items)
        {
            if (items == null)
                yield break;

            foreach (var item in items)
            {
                yield return item;
                foreach (var child in AllItems((item as IFastTreeViewVM)?.Children))
                    yield return child;
            }
        }

        /// <summary>
        /// Returns the row that shows an item
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns>The row, or null when the item is not shown (collapsed, filtered out or not in the tree)</returns>
        public FastTreeViewItem ContainerFromItem(object item)
        {
            if (item != null && this.rowsByItem.TryGetValue(item, out var row))
                return row;
            return null;
        }

        /// <summary>
        /// The area a row takes up, in the coordinates of this tree view
        /// </summary>
        /// <param name="item">The row</param>
        /// <returns>The area, or <see cref="Rect.Empty"/> when the row is scrolled out of view</returns>
        public Rect ItemArea(FastTreeViewItem item)
        {
            if (item != null && this.listBox.ItemContainerGenerator.ContainerFromItem(item) is FrameworkElement container && container.IsVisible)
            {
                var topLeft = container.TranslatePoint(new Point(0, 0), this);
                return new Rect(topLeft.X, topLeft.Y, container.ActualWidth, container.ActualHeight);
            }
            return Rect.Empty;
        }

        /// <summary>
        /// The area a row and the visible rows of its subtree take up, in the coordinates of this tree view
        /// </summary>
        /// <param name="item">The row</param>
        /// <returns>The area, or <see cref="Rect.Empty"/> when none of these rows is in view</returns>
        public Rect SubtreeArea(FastTreeViewItem item)
        {
            Rect area = Rect.Empty;
            int index = this.rows.IndexOf(item);
            if (index < 0)
                return area;

            area.Union(ItemArea(item));
            for (int i = index + 1; i < this.rows.Count && this.rows[i].Indent > item.Indent; i++)
                area.Union(ItemArea(this.rows[i]));
            return area;
        }

        #endregion

        #region Selection

        /// <summary>
        /// Deselects every item of the tree, collapsed parts included. The change is not reported
        /// </summary>
        public void DeselectAll()
        {
            this.DeselectionInProgress = true;
            try
            {
                this.listBox.UnselectAll();
                foreach (var vm in AllItems(this.ItemsSource).OfType<IFastTreeViewVM>())
                {
                    if (vm.IsSelected)
                        vm.IsSelected = false;
                }
            }
            finally
            {
                this.DeselectionInProgress = false;
            }
        }

        /// <summary>
        /// Raises <see cref="MultiSelectionChanged"/>
        /// </summary>
        /// <param name="args">The event arguments</param>
        public void NotifyMultiSelectionChanged(MultiSelectionChangedEventArgs args)
        {
            this.MultiSelectionChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Raises <see cref="ListContextMenuOpening"/>
        /// </summary>
        /// <param name="sender">The row whose menu opens</param>
        /// <param name="args">The event arguments</param>
        public void NotifyListContextMenuOpening(object sender, TreeViewContextEventArgs args)
        {
            this.ListContextMenuOpening?.Invoke(sender, args);
        }

        /// <inheritdoc />
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Left collapses and right expands the selected rows
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                foreach (var row in this.listBox.SelectedItems.OfType<FastTreeViewItem>().ToList())
                {
                    if (row.Content is BaseTreeViewItemVM vm && row.HasItems)
                        vm.IsExpanded = e.Key == Key.Right;
                }
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        #endregion

        #region Scrolling and async content

        /// <summary>
        /// Called by the list when its template is applied
        /// </summary>
        /// <param name="scrollViewer">The scroll viewer of the rows</param>
        public void SetScrollViewer(ScrollViewer scrollViewer)
        {
            this.scrollViewer = scrollViewer;
        }

        /// <summary>
        /// Queues a presenter whose content is loaded after the current layout pass
        /// </summary>
        /// <param name="presenter">The presenter</param>
        public void RegisterAsyncContent(AsyncContentPresenter presenter)
        {
            if (asyncContents.Count == 0)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    while (asyncContents.Count > 0)
                        asyncContents.Dequeue().LoadContent();
                }), DispatcherPriority.Background);
            }
            asyncContents.Enqueue(presenter);
        }

        #endregion
    }
}
