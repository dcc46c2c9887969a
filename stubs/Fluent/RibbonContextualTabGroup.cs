// Stands in for Fluent.RibbonContextualTabGroup of the Fluent.Ribbon package.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A group of tabs that belong to one context: the ribbon shows them only while the group is visible.
    /// </summary>
    public class RibbonContextualTabGroup : Control
    {
        #region Properties

        /// <summary>
        /// The name of the context, shown as the tooltip of its tabs.
        /// </summary>
        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="Header"/>.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(string), typeof(RibbonContextualTabGroup), new PropertyMetadata(null));

        /// <summary>
        /// The tabs whose <see cref="RibbonTabItem.Group"/> is this group.
        /// </summary>
        public ObservableCollection<RibbonTabItem> Items { get; } = new ObservableCollection<RibbonTabItem>();

        /// <summary>
        /// The first tab of the group that is visible and enabled, or null.
        /// </summary>
        public RibbonTabItem FirstVisibleAndEnabledItem
        {
            get { return Items.FirstOrDefault(x => x.Visibility == Visibility.Visible && x.IsEnabled); }
        }

        /// <summary>
        /// The ribbon holding this group.
        /// </summary>
        internal Ribbon Ribbon { get; set; }

        #endregion

        /// <summary>
        /// Showing or hiding the group shows or hides its tabs in the ribbon.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty || e.Property == HeaderProperty)
                Ribbon?.UpdateTabs();
        }
    }
}
