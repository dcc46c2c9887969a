// Stands in for Fluent.Ribbon of the Fluent.Ribbon package.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>
    /// The ribbon: a row with the menu and the headers of the shown tabs, and below it the groups of
    /// the selected tab. Tabs of a contextual group are shown only while their group is visible.
    /// </summary>
    [ContentProperty(nameof(Tabs))]
    [TemplatePart(Name = "PART_TabHeaders", Type = typeof(Panel))]
    public class Ribbon : Control
    {
        /// <summary>
        /// The panel the tab headers are put in.
        /// </summary>
        private Panel tabHeaders;

        #region Properties

        /// <summary>
        /// The tabs of the ribbon.
        /// </summary>
        public ObservableCollection<RibbonTabItem> Tabs { get; } = new ObservableCollection<RibbonTabItem>();

        /// <summary>
        /// The contextual groups the tabs can belong to.
        /// </summary>
        public ObservableCollection<RibbonContextualTabGroup> ContextualGroups { get; } = new ObservableCollection<RibbonContextualTabGroup>();

        /// <summary>
        /// The menu shown before the tab headers, usually a <see cref="Backstage"/>.
        /// </summary>
        public FrameworkElement Menu
        {
            get { return (FrameworkElement)GetValue(MenuProperty); }
            set { SetValue(MenuProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="Menu"/>.
        /// </summary>
        public static readonly DependencyProperty MenuProperty =
            DependencyProperty.Register(nameof(Menu), typeof(FrameworkElement), typeof(Ribbon), new PropertyMetadata(null, Menu_Changed));

        /// <summary>
        /// The tab whose groups are shown.
        /// </summary>
        public RibbonTabItem SelectedTabItem
        {
            get { return (RibbonTabItem)GetValue(SelectedTabItemProperty); }
            set { SetValue(SelectedTabItemProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="SelectedTabItem"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedTabItemProperty =
            DependencyProperty.Register(nameof(SelectedTabItem), typeof(RibbonTabItem), typeof(Ribbon),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectedTabItem_Changed));

        #endregion

        static Ribbon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Ribbon), new FrameworkPropertyMetadata(typeof(Ribbon)));
        }

        /// <summary>
        /// Creates an empty ribbon.
        /// </summary>
        public Ribbon()
        {
            Tabs.CollectionChanged += Tabs_CollectionChanged;
            ContextualGroups.CollectionChanged += ContextualGroups_CollectionChanged;
        }

        /// <summary>
        /// The menu, the tabs and the contextual groups are logical children of the ribbon, so they
        /// take its data context whether shown or not.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = Tabs.Cast<object>().Concat(ContextualGroups);
                if (Menu != null)
                    children = new object[] { Menu }.Concat(children);
                return children.ToList().GetEnumerator();
            }
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            tabHeaders = GetTemplateChild("PART_TabHeaders") as Panel;
            UpdateTabs();
        }

        #region Tabs

        /// <summary>
        /// Selects the first shown tab when the selected one is no longer shown, and puts a header in
        /// the tab row for each shown tab.
        /// </summary>
        internal void UpdateTabs()
        {
            if (SelectedTabItem == null || !IsShown(SelectedTabItem))
            {
                var firstShown = Tabs.FirstOrDefault(IsShown);
                if (firstShown != SelectedTabItem)
                {
                    // Selecting calls this method again.
                    SelectedTabItem = firstShown;
                    return;
                }
            }

            if (tabHeaders == null)
                return;

            // The old headers let go of the tab headers first, so that a header that is an element
            // can be put into the new one.
            foreach (var oldHeader in tabHeaders.Children.OfType<ContentControl>())
                oldHeader.Content = null;
            tabHeaders.Children.Clear();
            foreach (var tab in Tabs.Where(IsShown))
            {
                var header = new System.Windows.Controls.Primitives.ToggleButton
                {
                    Content = tab.Header,
                    IsChecked = tab == SelectedTabItem,
                    IsEnabled = tab.IsEnabled,
                    ToolTip = tab.Group?.Header,
                    Focusable = false,
                    Padding = new Thickness(10.0, 3.0, 10.0, 3.0),
                    Margin = new Thickness(1.0, 0.0, 1.0, 0.0),
                };
                header.Click += (s, e) =>
                {
                    SelectedTabItem = tab;
                    UpdateTabs();
                };
                tabHeaders.Children.Add(header);
            }
        }

        private bool IsShown(RibbonTabItem tab)
        {
            return Tabs.Contains(tab) && tab.Visibility == Visibility.Visible
                && (tab.Group == null || tab.Group.Visibility == Visibility.Visible);
        }

        private void Tabs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (RibbonTabItem tab in e.OldItems)
                {
                    RemoveLogicalChild(tab);
                    tab.Ribbon = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (RibbonTabItem tab in e.NewItems)
                {
                    AddLogicalChild(tab);
                    tab.Ribbon = this;
                    if (tab.IsSelected)
                        SelectedTabItem = tab;
                }
            }
            UpdateTabs();
        }

        private void ContextualGroups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (RibbonContextualTabGroup group in e.OldItems)
                {
                    RemoveLogicalChild(group);
                    group.Ribbon = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (RibbonContextualTabGroup group in e.NewItems)
                {
                    AddLogicalChild(group);
                    group.Ribbon = this;
                }
            }
            UpdateTabs();
        }

        private static void SelectedTabItem_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ribbon = (Ribbon)d;
            if (e.OldValue is RibbonTabItem oldTab)
                oldTab.IsSelected = false;
            if (e.NewValue is RibbonTabItem newTab)
                newTab.IsSelected = true;
            ribbon.UpdateTabs();
        }

        #endregion

        private static void Menu_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ribbon = (Ribbon)d;
            if (e.OldValue != null)
                ribbon.RemoveLogicalChild(e.OldValue);
            if (e.NewValue != null)
                ribbon.AddLogicalChild(e.NewValue);
        }
    }
}
