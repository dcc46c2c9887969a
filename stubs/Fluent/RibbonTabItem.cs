// Stands in for Fluent.RibbonTabItem of the Fluent.Ribbon package.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A tab of the ribbon: its header is shown in the ribbon's tab row, its groups side by side
    /// below when it is selected.
    /// </summary>
    public class RibbonTabItem : HeaderedItemsControl
    {
        #region Properties

        /// <summary>
        /// The contextual group this tab belongs to; the tab is shown only while the group is
        /// visible. Null for a tab that is always shown.
        /// </summary>
        public RibbonContextualTabGroup Group
        {
            get { return (RibbonContextualTabGroup)GetValue(GroupProperty); }
            set { SetValue(GroupProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="Group"/>.
        /// </summary>
        public static readonly DependencyProperty GroupProperty =
            DependencyProperty.Register(nameof(Group), typeof(RibbonContextualTabGroup), typeof(RibbonTabItem), new PropertyMetadata(null, Group_Changed));

        /// <summary>
        /// True for the tab the ribbon shows. Setting it selects the tab in its ribbon.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="IsSelected"/>.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(RibbonTabItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsSelected_Changed));

        /// <summary>
        /// The ribbon holding this tab.
        /// </summary>
        internal Ribbon Ribbon { get; set; }

        #endregion

        static RibbonTabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonTabItem), new FrameworkPropertyMetadata(typeof(RibbonTabItem)));
        }

        private static void Group_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tab = (RibbonTabItem)d;
            (e.OldValue as RibbonContextualTabGroup)?.Items.Remove(tab);
            (e.NewValue as RibbonContextualTabGroup)?.Items.Add(tab);
            tab.Ribbon?.UpdateTabs();
        }

        private static void IsSelected_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tab = (RibbonTabItem)d;
            if (tab.Ribbon == null)
                return;

            if ((bool)e.NewValue)
                tab.Ribbon.SelectedTabItem = tab;
            else if (tab.Ribbon.SelectedTabItem == tab)
                tab.Ribbon.SelectedTabItem = null;
        }

        /// <summary>
        /// Showing, hiding, enabling or renaming the tab updates the ribbon's tab row.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty || e.Property == IsEnabledProperty || e.Property == HeaderProperty)
                Ribbon?.UpdateTabs();
        }
    }
}
