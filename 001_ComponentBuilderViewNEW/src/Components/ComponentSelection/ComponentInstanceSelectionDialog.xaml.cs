/*
 * Backs an OK/Cancel dialog where a component is picked from a tree and the instances of that
 * component are listed beside it. The component search box sets filters on the dialog view model,
 * and the instance search box sets filters on its InstanceViewerVM. Tree selection changes are
 * passed to the view model's OnSelectionChanged.
 */
using ComponentBuilder.ViewNEW.Components.Filter;
using ComponentBuilder.ViewNEW.Components.InstanceViewer;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.Windows;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.ComponentSelection
{
    /// <summary>
    /// Interaction logic for ComponentInstanceSelectionDialog.xaml
    /// </summary>
    public partial class ComponentInstanceSelectionDialog : DTOkCancelDialog, IDragCommandSource
    {
        private ComponentInstanceSelectionDialogVM VM => this.DataContext as ComponentInstanceSelectionDialogVM;

        /// <inheritdoc/>
        public System.Windows.Input.ICommand StartDragCommand => null;

        /// <summary>
        /// Create a new instance of <see cref="ComponentInstanceSelectionDialog"/>
        /// </summary>
        /// <param name="vm">The viewmodel</param>
        public ComponentInstanceSelectionDialog(ComponentInstanceSelectionDialogVM vm)
        {
            // DataContext is set and InitView is called before InitializeComponent, so the XAML
            // content is created with the view model already attached and prepared.
            this.DataContext = vm;
            vm.InitView();
            InitializeComponent();
        }

        #region SearchTextBox

        private void SearchTextBox_Component_Search(object sender, SIMULTAN.UI.Controls.SearchEventArgs e)
        {
            // An empty search falls back to AdditionalFilter alone with no highlight. Any other
            // text gets a regex filter that keeps AdditionalFilter inside it.
            if (string.IsNullOrEmpty(e.SearchString))
                VM?.Filter(VM.AdditionalFilter, null);
            else
                VM?.Filter(new ComponentListRegexFilter(e.MatchRegex, VM.AdditionalFilter), e.HighlightRegex);
        }

        private void SearchTextBox_Instance_Search(object sender, SIMULTAN.UI.Controls.SearchEventArgs e)
        {
            // The instance viewer has no extra filter, so clearing the search passes null for both
            // filter and highlight. The call is skipped while no instance viewer exists yet.
            if (string.IsNullOrEmpty(e.SearchString))
                VM?.InstanceViewerVM?.Filter(null, null);
            else
                VM?.InstanceViewerVM?.Filter(new InstanceRegexFilter(e.MatchRegex), e.HighlightRegex);
        }

        #endregion

        #region Tree Selection

        private void ComponentListTreeWidget_MultiSelectionChanged(object sender, MultiSelectionChangedEventArgs e)
        {
            VM?.OnSelectionChanged(e.Reason);
        }
        #endregion
    }
}
