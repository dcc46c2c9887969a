/*
 * Code-behind of the component picker dialog. It attaches the ComponentSelectionDialogVM, turns
 * search box text into component list filters and forwards tree selection changes to the view
 * model.
 */
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComponentBuilder.ViewNEW.Components.Filter;
namespace ComponentBuilder.ViewNEW.Components.ComponentSelection
{
    /// <summary>
    /// Interaction logic for ComponentSelectionDialog.xaml
    /// </summary>
    public partial class ComponentSelectionDialog : DTOkCancelDialog, IDragCommandSource
    {
        private ComponentSelectionDialogVM VM => this.DataContext as ComponentSelectionDialogVM;

        /// <inheritdoc/>
        public System.Windows.Input.ICommand StartDragCommand => null;

        /// <summary>
        /// Create a new instance of <see cref="ComponentSelectionDialog"/>
        /// </summary>
        /// <param name="vm">The viewmodel</param>
        public ComponentSelectionDialog(ComponentSelectionDialogVM vm)
        {
            // The view model is attached and initialised before InitializeComponent, so the XAML
            // bindings are created against a prepared DataContext.
            this.DataContext = vm;
            vm.InitView();
            InitializeComponent();
        }

        #region SearchTextBox

        private void SearchTextBox_Search(object sender, SIMULTAN.UI.Controls.SearchEventArgs e)
        {
            // Empty text resets the list to AdditionalFilter with no highlight. Any other text
            // wraps AdditionalFilter in a regex filter, and the highlight regex marks the matches.
            if (string.IsNullOrEmpty(e.SearchString))
                VM?.Filter(VM.AdditionalFilter, null);
            else
                VM?.Filter(new ComponentListRegexFilter(e.MatchRegex, VM.AdditionalFilter), e.HighlightRegex);
        }
        #endregion

        #region Tree Selection

        private void ComponentListTreeWidget_MultiSelectionChanged(object sender, SIMULTAN.UI.Controls.FastTreeView.MultiSelectionChangedEventArgs e)
        {
            VM?.OnSelectionChanged(e.Reason);
        }
        #endregion
    }
}
