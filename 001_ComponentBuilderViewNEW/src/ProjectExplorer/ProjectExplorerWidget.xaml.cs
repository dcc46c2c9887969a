/*
 * Connects the explorer's child controls to the ProjectExplorerVM held in the DataContext. Folder
 * and resource selection changes from the resource list are forwarded to it. Each search from the
 * search box sets or clears its resource filter.
 */
using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;
using SIMULTAN.UI.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// Interaction logic for ProjectExplorerWidget.xaml
    /// </summary>
    public partial class ProjectExplorerWidget : UserControl
    {
        private ProjectExplorerVM VM
        {
            get { return this.DataContext as ProjectExplorerVM; }
        }

        public ProjectExplorerWidget()
        {
            InitializeComponent();
        }

        private void ResourceListWidget_ProjectSelectionChanged(object sender, EventArgs e)
        {
            this.VM.OnFolderSelectionChanged();
        }
        private void ResourceListWidget_ResourceSelectionChanged(object sender, EventArgs e)
        {
            this.VM.OnResourceSelectionChanged();
        }

        private void SearchTextBox_Search(object sender, SIMULTAN.UI.Controls.SearchEventArgs e)
        {
            // A null or empty search string removes the filter by passing null. Any other search
            // builds a DefaultResourceFilter from the match and highlight regexes that the search
            // box supplies.
            if (string.IsNullOrEmpty(e.SearchString))
            {
                VM?.ApplyFilter(null);
            }
            else
            {
                VM?.ApplyFilter(new DefaultResourceFilter(e.MatchRegex, e.HighlightRegex));
            }
        }
    }
}
