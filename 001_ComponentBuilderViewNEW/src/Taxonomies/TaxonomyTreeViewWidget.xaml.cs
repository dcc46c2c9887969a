/*
 * Tree view control based on FastTreeView, whose markup is loaded in the constructor; it adds a
 * single bindable bool dependency property, ShowLanguageCodes.
 */
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Controls.FastTreeView;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// Interaction logic for TaxonomyTreeViewWidget.xaml
    /// </summary>
    public partial class TaxonomyTreeViewWidget : FastTreeView
    {
        public bool ShowLanguageCodes
        {
            get { return (bool)GetValue(ShowLanguageCodesProperty); }
            set { SetValue(ShowLanguageCodesProperty, value); }
        }


        /// <summary>
        /// Registered with a default of true, so the property reads true until it is set or bound
        /// otherwise.
        /// </summary>
        public static readonly DependencyProperty ShowLanguageCodesProperty =
            DependencyProperty.Register("ShowLanguageCodes", typeof(bool), typeof(TaxonomyTreeViewWidget),
                new PropertyMetadata(true));

        public TaxonomyTreeViewWidget()
        {
            InitializeComponent();
        }
    }
}
