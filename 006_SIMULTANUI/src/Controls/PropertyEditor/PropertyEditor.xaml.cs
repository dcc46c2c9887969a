using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Shows and edits the properties of the selected objects: the groups (<see cref="PropertyItemsGroup"/>) to choose
    /// from, and the categories and rows of the selected group, each row with the editor template of its value.
    /// Without bindings of its own, <see cref="ItemsSource"/>, <see cref="SelectedGroup"/> and <see cref="SortMode"/> are
    /// bound to the properties Items, SelectedGroup and SortMode of the data context
    /// </summary>
    public partial class PropertyEditor : UserControl
    {
        #region Nested types

        /// <summary>
        /// A category as shown: the category with its rows in the order of <see cref="SortMode"/>
        /// </summary>
        public class ShownCategory
        {
            /// <summary>
            /// The category
            /// </summary>
            public PropertyItemsCategory Category { get; }
            /// <summary>
            /// The rows in the shown order
            /// </summary>
            public IEnumerable<PropertyItemsRow> Rows { get; }

            /// <summary>
            /// Creates a new <see cref="ShownCategory"/>
            /// </summary>
            /// <param name="category">The category</param>
            /// <param name="sortMode">The order of the rows</param>
            public ShownCategory(PropertyItemsCategory category, PropertyEditorSortMode sortMode)
            {
                this.Category = category;
                this.Rows = sortMode == PropertyEditorSortMode.SortByName ?
                    category.Rows.OrderBy(x => x.DisplayName).ToList() : category.Rows;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The groups to choose from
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
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(PropertyEditor),
                new PropertyMetadata(null, (d, e) => ((PropertyEditor)d).OnItemsSourceChanged()));

        /// <summary>
        /// The group whose properties are shown
        /// </summary>
        public PropertyItemsGroup SelectedGroup
        {
            get { return (PropertyItemsGroup)GetValue(SelectedGroupProperty); }
            set { SetValue(SelectedGroupProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="SelectedGroup"/>. Binds two way by default
        /// </summary>
        public static readonly DependencyProperty SelectedGroupProperty =
            DependencyProperty.Register(nameof(SelectedGroup), typeof(PropertyItemsGroup), typeof(PropertyEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((PropertyEditor)d).OnSelectedGroupChanged(e.OldValue as PropertyItemsGroup, e.NewValue as PropertyItemsGroup)));

        /// <summary>
        /// The order of the rows
        /// </summary>
        public PropertyEditorSortMode SortMode
        {
            get { return (PropertyEditorSortMode)GetValue(SortModeProperty); }
            set { SetValue(SortModeProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="SortMode"/>. Binds two way by default
        /// </summary>
        public static readonly DependencyProperty SortModeProperty =
            DependencyProperty.Register(nameof(SortMode), typeof(PropertyEditorSortMode), typeof(PropertyEditor),
                new FrameworkPropertyMetadata(PropertyEditorSortMode.SortByPriority, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (d, e) => ((PropertyEditor)d).ShowCategories()));

        #endregion

        /// <summary>
        /// Creates a new <see cref="PropertyEditor"/>
        /// </summary>
        public PropertyEditor()
        {
            InitializeComponent();

            SetBinding(ItemsSourceProperty, new Binding("Items"));
            SetBinding(SelectedGroupProperty, new Binding("SelectedGroup"));
            SetBinding(SortModeProperty, new Binding("SortMode"));
        }

        private void OnItemsSourceChanged()
        {
            // A new set of groups shows the first one, unless the selected group is part of it
            var groups = this.ItemsSource?.OfType<PropertyItemsGroup>().ToList() ?? new List<PropertyItemsGroup>();
            if (this.SelectedGroup == null || !groups.Contains(this.SelectedGroup))
                this.SelectedGroup = groups.FirstOrDefault();
        }

        private void OnSelectedGroupChanged(PropertyItemsGroup oldGroup, PropertyItemsGroup newGroup)
        {
            if (oldGroup != null)
                oldGroup.PropertyChanged -= Group_PropertyChanged;
            if (newGroup != null)
                newGroup.PropertyChanged += Group_PropertyChanged;
            ShowCategories();
        }

        private void Group_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PropertyItemsGroup.Categories))
                ShowCategories();
        }

        private void ShowCategories()
        {
            this.PART_Categories.ItemsSource = this.SelectedGroup?.Categories.Select(x => new ShownCategory(x, this.SortMode)).ToList();
        }
    }
}
