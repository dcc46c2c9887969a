// Stands in for AvalonDock.DockingManager of the AvalonDock package.
using AvalonDock.Controls;
using AvalonDock.Layout;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace AvalonDock
{
    /// <summary>
    /// Shows a docking layout: panels side by side or one above the other with splitters between
    /// them, each pane as tabs, documents with a close button. Keeps track of the active content
    /// and raises <see cref="ActiveContentChanged"/>, <see cref="DocumentClosing"/> and
    /// <see cref="DocumentClosed"/>. Contents cannot be dragged out into floating windows.
    /// </summary>
    [ContentProperty(nameof(Layout))]
    public class DockingManager : Control
    {
        /// <summary>
        /// Raised when <see cref="ActiveContent"/> changed.
        /// </summary>
        public event EventHandler ActiveContentChanged;
        /// <summary>
        /// Raised when a document is about to close by its close button; it can be cancelled.
        /// </summary>
        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;
        /// <summary>
        /// Raised after a document was closed and taken out of the layout.
        /// </summary>
        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        /// <summary>
        /// The only visual child: holds the controls built from the layout.
        /// </summary>
        private Border host = new Border();
        /// <summary>
        /// One control per content, kept while the content stays in the layout, so that a rebuild
        /// does not create its view again.
        /// </summary>
        private Dictionary<LayoutContent, LayoutContentControl> contentControls = new Dictionary<LayoutContent, LayoutContentControl>();
        /// <summary>
        /// The tab of each content in the controls built last.
        /// </summary>
        private Dictionary<LayoutContent, TabItem> contentTabs = new Dictionary<LayoutContent, TabItem>();
        /// <summary>
        /// The content that was active when the controls were built last.
        /// </summary>
        private LayoutContent activeLayoutContent;
        private bool isBuilding;
        private bool isRebuildPending;

        #region Properties

        /// <summary>
        /// The shown layout. A new layout replaces the shown controls.
        /// </summary>
        public LayoutRoot Layout
        {
            get { return layout; }
            set
            {
                if (layout != null)
                {
                    layout.LayoutChanged -= Layout_LayoutChanged;
                    layout.Manager = null;
                }
                layout = value;
                if (layout != null)
                {
                    layout.Manager = this;
                    layout.LayoutChanged += Layout_LayoutChanged;
                }
                ScheduleRebuild();
            }
        }
        private LayoutRoot layout;

        /// <summary>
        /// The content (the <see cref="LayoutContent.Content"/> of a document or anchorable) that is
        /// active. Setting it selects and activates the document or anchorable holding it.
        /// </summary>
        public object ActiveContent
        {
            get { return GetValue(ActiveContentProperty); }
            set { SetValue(ActiveContentProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="ActiveContent"/>.
        /// </summary>
        public static readonly DependencyProperty ActiveContentProperty =
            DependencyProperty.Register(nameof(ActiveContent), typeof(object), typeof(DockingManager),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ActiveContent_Changed));

        /// <summary>
        /// Chooses the templates of contents that are data rather than controls.
        /// </summary>
        public DataTemplateSelector LayoutItemTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(LayoutItemTemplateSelectorProperty); }
            set { SetValue(LayoutItemTemplateSelectorProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="LayoutItemTemplateSelector"/>.
        /// </summary>
        public static readonly DependencyProperty LayoutItemTemplateSelectorProperty =
            DependencyProperty.Register(nameof(LayoutItemTemplateSelector), typeof(DataTemplateSelector), typeof(DockingManager),
                new PropertyMetadata(null, LayoutItemTemplateSelector_Changed));

        /// <summary>
        /// The floating windows: always none, as this stand-in keeps every content docked.
        /// </summary>
        public IEnumerable<LayoutFloatingWindowControl> FloatingWindows
        {
            get { return Enumerable.Empty<LayoutFloatingWindowControl>(); }
        }

        #endregion

        /// <summary>
        /// Creates a docking manager showing a layout with one empty document pane.
        /// </summary>
        public DockingManager()
        {
            AddVisualChild(host);
            AddLogicalChild(host);
            this.Layout = new LayoutRoot();
        }

        #region Visual tree

        /// <inheritdoc />
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <inheritdoc />
        protected override Visual GetVisualChild(int index)
        {
            return host;
        }

        /// <inheritdoc />
        protected override IEnumerator LogicalChildren
        {
            get { return new object[] { host }.GetEnumerator(); }
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size constraint)
        {
            host.Measure(constraint);
            return host.DesiredSize;
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            host.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        #endregion

        #region Active content

        private static void ActiveContent_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DockingManager)d).OnActiveContentChanged();
        }

        /// <summary>
        /// Marks the document or anchorable holding the new active content as active and selected,
        /// shows its tab and raises <see cref="ActiveContentChanged"/>.
        /// </summary>
        private void OnActiveContentChanged()
        {
            var active = FindLayoutContent(ActiveContent);
            foreach (var content in Contents())
                content.IsActive = content == active;

            if (active != null)
                active.IsSelected = true;
            if (layout != null)
                layout.ActiveContent = active;
            activeLayoutContent = active;

            SelectTabs();
            this.ActiveContentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Makes a content active when its tab is chosen or clicked.
        /// </summary>
        private void Activate(LayoutContent content)
        {
            content.IsSelected = true;
            this.ActiveContent = content.Content ?? content;
            SelectTabs();
        }

        /// <summary>
        /// Finds the document or anchorable that is, or holds, the given object.
        /// </summary>
        private LayoutContent FindLayoutContent(object value)
        {
            if (value == null)
                return null;
            return Contents().FirstOrDefault(x => x == value || x.Content == value);
        }

        /// <summary>
        /// All documents and anchorables of the layout, in tree order.
        /// </summary>
        private IEnumerable<LayoutContent> Contents()
        {
            if (layout == null)
                return Enumerable.Empty<LayoutContent>();
            return Descendants(layout).OfType<LayoutContent>();
        }

        private static IEnumerable<ILayoutElement> Descendants(ILayoutContainer container)
        {
            foreach (var child in container.Children)
            {
                yield return child;
                if (child is ILayoutContainer childContainer)
                {
                    foreach (var descendant in Descendants(childContainer))
                        yield return descendant;
                }
            }
        }

        #endregion

        #region Closing

        /// <summary>
        /// Closes a document: raises <see cref="DocumentClosing"/>, and unless cancelled takes the
        /// document out of the layout and raises <see cref="DocumentClosed"/>.
        /// </summary>
        private void CloseDocument(LayoutDocument document)
        {
            var closing = new DocumentClosingEventArgs(document);
            this.DocumentClosing?.Invoke(this, closing);
            if (closing.Cancel)
                return;

            document.Parent?.RemoveChild(document);
            this.DocumentClosed?.Invoke(this, new DocumentClosedEventArgs(document));
        }

        #endregion

        #region Building the controls

        private static void LayoutItemTemplateSelector_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (DockingManager)d;
            manager.contentControls.Clear();
            manager.ScheduleRebuild();
        }

        private void Layout_LayoutChanged(object sender, EventArgs e)
        {
            ScheduleRebuild();
        }

        /// <summary>
        /// Builds the controls once after a series of changes (a source filling a pane adds one
        /// content after the other).
        /// </summary>
        private void ScheduleRebuild()
        {
            if (isRebuildPending)
                return;

            isRebuildPending = true;
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)Rebuild);
        }

        /// <summary>
        /// Builds the controls from the layout. When the active content left the layout, the last
        /// focused document, else a selected document, else nothing becomes active; when the active
        /// content is held by another document or anchorable (a new layout), that one is activated.
        /// </summary>
        private void Rebuild()
        {
            isRebuildPending = false;
            isBuilding = true;

            foreach (var tab in contentTabs.Values)
                tab.Content = null;
            contentTabs.Clear();

            var contents = Contents().ToList();
            foreach (var removed in contentControls.Keys.Except(contents).ToList())
                contentControls.Remove(removed);

            host.Child = layout?.RootPanel != null ? BuildElement(layout.RootPanel) : null;
            isBuilding = false;

            var active = FindLayoutContent(ActiveContent);
            if (active == null && activeLayoutContent != null)
            {
                var next = layout?.LastFocusedDocument ?? contents.OfType<LayoutDocument>().FirstOrDefault(x => x.IsSelected);
                this.ActiveContent = next == null ? null : next.Content ?? next;
            }
            else if (active != activeLayoutContent)
                OnActiveContentChanged();
            SelectTabs();
        }

        private UIElement BuildElement(LayoutElement element)
        {
            if (element is LayoutPanel panel)
                return BuildPanel(panel);
            if (element is LayoutDocumentPane documentPane)
                return BuildPane(documentPane.Children, Dock.Top);
            if (element is LayoutAnchorablePane anchorablePane)
                return BuildPane(anchorablePane.Children, Dock.Bottom);
            return null;
        }

        /// <summary>
        /// Document panes are always shown, anchorable panes only when they hold something.
        /// </summary>
        private static bool IsShown(LayoutElement element)
        {
            if (element is LayoutPanel panel)
                return panel.Children.Any(IsShown);
            if (element is LayoutAnchorablePane anchorablePane)
                return anchorablePane.Children.Count > 0;
            return element is LayoutDocumentPane;
        }

        /// <summary>
        /// A grid with one column (or row) per shown child and splitters between them. The sizes the
        /// user drags to are written back into the children, so they are kept and saved.
        /// </summary>
        private UIElement BuildPanel(LayoutPanel panel)
        {
            var grid = new Grid();
            bool horizontal = panel.Orientation == Orientation.Horizontal;
            var shown = panel.Children.Where(IsShown).ToList();

            for (int i = 0; i < shown.Count; i++)
            {
                if (i > 0)
                {
                    var splitter = new GridSplitter
                    {
                        ResizeDirection = horizontal ? GridResizeDirection.Columns : GridResizeDirection.Rows,
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch,
                    };
                    splitter.DragCompleted += (s, e) => StoreLengths(grid, shown, horizontal);
                    AddToGrid(grid, splitter, new GridLength(4.0), horizontal);
                }
                AddToGrid(grid, BuildElement(shown[i]), horizontal ? shown[i].DockWidth : shown[i].DockHeight, horizontal);
            }
            return grid;
        }

        private static void AddToGrid(Grid grid, UIElement element, GridLength length, bool horizontal)
        {
            if (horizontal)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = length });
                Grid.SetColumn(element, grid.ColumnDefinitions.Count - 1);
            }
            else
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = length });
                Grid.SetRow(element, grid.RowDefinitions.Count - 1);
            }
            grid.Children.Add(element);
        }

        private static void StoreLengths(Grid grid, List<LayoutElement> shown, bool horizontal)
        {
            for (int i = 0; i < shown.Count; i++)
            {
                if (horizontal)
                    shown[i].DockWidth = grid.ColumnDefinitions[2 * i].Width;
                else
                    shown[i].DockHeight = grid.RowDefinitions[2 * i].Height;
            }
        }

        /// <summary>
        /// A tab control with one tab per content; documents have tabs on top with a close button,
        /// anchorables tabs at the bottom.
        /// </summary>
        private UIElement BuildPane(IEnumerable<LayoutContent> contents, Dock tabPlacement)
        {
            var tabControl = new TabControl { TabStripPlacement = tabPlacement };
            foreach (var content in contents)
            {
                var tab = new TabItem
                {
                    Header = BuildHeader(content),
                    Content = GetContentControl(content),
                    IsSelected = content.IsSelected,
                    Tag = content,
                };
                tab.PreviewMouseDown += (s, e) => Activate(content);
                tab.PreviewGotKeyboardFocus += (s, e) => Activate(content);
                tabControl.Items.Add(tab);
                contentTabs[content] = tab;
            }

            tabControl.SelectionChanged += (s, e) =>
            {
                if (!isBuilding && e.OriginalSource == tabControl && tabControl.SelectedItem is TabItem tab)
                    Activate((LayoutContent)tab.Tag);
            };
            return tabControl;
        }

        private object BuildHeader(LayoutContent content)
        {
            var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new Binding(nameof(LayoutContent.Title)) { Source = content });
            if (!(content is LayoutDocument document))
                return title;

            var closeButton = new Button
            {
                Content = "\u00D7",
                Margin = new Thickness(6.0, 0.0, 0.0, 0.0),
                Padding = new Thickness(3.0, 0.0, 3.0, 0.0),
                BorderThickness = new Thickness(0.0),
                Background = Brushes.Transparent,
                Focusable = false,
            };
            closeButton.Click += (s, e) => CloseDocument(document);

            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(title);
            header.Children.Add(closeButton);
            return header;
        }

        private LayoutContentControl GetContentControl(LayoutContent content)
        {
            if (!contentControls.TryGetValue(content, out var control) || control.Content != content.Content)
            {
                if (content is LayoutDocument document)
                    control = new LayoutDocumentControl(new LayoutDocumentItem(document), LayoutItemTemplateSelector);
                else
                    control = new LayoutAnchorableControl(new LayoutAnchorableItem((LayoutAnchorable)content), LayoutItemTemplateSelector);
                contentControls[content] = control;
            }
            return control;
        }

        /// <summary>
        /// Shows the tab of the selected content of each pane.
        /// </summary>
        private void SelectTabs()
        {
            isBuilding = true;
            foreach (var pair in contentTabs)
            {
                if (pair.Key.IsSelected)
                    pair.Value.IsSelected = true;
            }
            isBuilding = false;
        }

        #endregion
    }
}
