using SIMULTAN.Data.Assets;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using SIMULTAN;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM;
using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;
using ComponentBuilder.ViewNEW.MainWindowContent;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.Dialogs
{
    /// <summary>
    /// ViewModel for the ProjectExplorer usercontrol, which is used for the select reource dialog
    /// </summary>
    public class SelectResourceDialogVM : ProjectExplorerVM
    {
        #region Filter

        private List<ResourceDialogFilterEntry> filterEntries = new List<ResourceDialogFilterEntry>();
        /// <summary>
        /// The possible filter entries for the resources
        /// </summary>
        public List<ResourceDialogFilterEntry> FilterEntries
        {
            get => filterEntries;
            set { filterEntries = value; NotifyPropertyChanged(); }
        }

        private ResourceDialogFilterEntry selectedFilter = null;
        /// <summary>
        /// The currently selected filter
        /// </summary>
        public ResourceDialogFilterEntry SelectedFilter
        {
            get => selectedFilter;
            set
            {
                // Only a real change re-applies the filter, avoiding a tree refresh when the same
                // entry is set again.
                if (selectedFilter != value)
                {
                    selectedFilter = value;
                    NotifyPropertyChanged();

                    SelectedFilterChanged();
                }
            }
        }

        #endregion

        #region Selected

        /// <summary>
        /// The name of the selected resource. For multiple resource, it returns a sentence with up to 5 resources in " and plus x more at the end
        /// </summary>
        public string SelectedResourceName
        {
            get
            {
                // Only file entries count; selected folders are ignored here, and an empty result
                // yields an empty string.
                var selectedResources = SelectedResourceVMs.Where(x => x.Resource is ResourceFileEntry).ToList();

                if (selectedResources.Count > 0)
                {
                    if (SelectionMode == SelectionMode.Single)
                        return selectedResources[0].Name;
                    else
                    {
                        // With several resources, up to five quoted names are joined by spaces,
                        // e.g. seven selected gives five names plus the additional-text formatted
                        // with 2.
                        var res = string.Format("{0}", (from x in selectedResources.Take(5)
                                                        select string.Format("\"{0}\"", x.Name)).Aggregate((i, j) => i + " " + j));
                        if (selectedResources.Count > 5)
                            res += string.Format(Lang.CM_PROJECTEXPLORER_PLUSADDITIONAL, selectedResources.Count - 5);
                        return res;
                    }
                }
                else
                    return "";
            }
        }


        private string filter = Lang.SIM_FILTER_ALL_FILES;
        /// <summary>
        /// The filter, as used in the filter entries. Each entry is a description and the :, followed by a list ( | separated)
        /// of file extension filters, each with a *. and ; separated
        /// </summary>
        public string Filter
        {
            get { return filter; }
            set
            {
                // No change check here: every assignment rebuilds the entries and reselects the
                // first one.
                filter = value;
                UpdateFilter();
            }
        }

        /// <summary>
        /// The resources that are currently selected. 
        /// </summary>
        public List<ResourceFileEntry> SelectedResources => SelectedResourceVMs.Where(x => x.Resource is ResourceFileEntry).Select(x => (ResourceFileEntry)x.Resource).ToList();
        /// <summary>
        /// The first selected resource
        /// </summary>
        public ResourceFileEntry SelectedResource => SelectedResources.FirstOrDefault();

        #endregion

        #region Resource selection

        /// <summary>
        /// Static so the last browsed folder carries over to the next dialog instance for the rest
        /// of the session.
        /// </summary>
        private static ResourceDirectoryEntry lastSelectedFolder = null;
        private bool enableLastFolderChanges;

        private SelectionMode selectionMode;
        /// <summary>
        /// Should single or multiple resources be selected?
        /// </summary>
        public SelectionMode SelectionMode
        {
            get => selectionMode;
            set
            {
                selectionMode = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Creates a new SelectResourceDialogVM
        /// </summary>
        /// <param name="mainWindowVM">The ProjectExplorer is part of this main window</param>
        public SelectResourceDialogVM(MainWindowVM mainWindowVM, IServicesProvider serviceProvider) : base(mainWindowVM, serviceProvider)
        {
            Title = Lang.CM_SELECT_RESOURCE_TITLE;

            UpdateFilter();

            // Expanding every ancestor first lets the tree container for the folder exist before
            // it is selected and scrolled into view.
            if (lastSelectedFolder != null)
            {
                var folder = FindFolderVM(lastSelectedFolder, Folders);
                if (folder != null)
                {
                    for (BaseProjectTreeVM p = folder; p != null; p = p.ParentVM)
                        p.IsExpanded = true;
                    folder.IsSelected = true;
                    folder.BringIntoView();
                }
            }

            // Enabled only after the constructor, so selections made while restoring or building
            // the tree do not overwrite the remembered folder.
            enableLastFolderChanges = true;
        }

        /// <inheritdoc/>
        public override void OnResourceSelectionChanged()
        {
            // Called with false to use the base overload's alternate behaviour, then the name
            // summary is refreshed since it depends on the selection.
            this.OnResourceSelectionChanged(false);

            NotifyPropertyChanged(nameof(SelectedResourceName));
        }

        /// <inheritdoc/>
        protected override void OnFolderSelectionChanged(BaseProjectTreeVM selectedFolder)
        {
            base.OnFolderSelectionChanged(selectedFolder);

            // Selecting anything other than a folder forgets the remembered location.
            if (enableLastFolderChanges)
            {
                if (selectedFolder is ProjectTreeFolderVM selFolderVM)
                    lastSelectedFolder = selFolderVM.Resource;
                else
                    lastSelectedFolder = null;
            }
        }

        /// <summary>
        /// Updates the filter based on the <see cref="Filter"/> property
        /// </summary>
        private void UpdateFilter()
        {
            // Entries come in description/extension pairs, so "Text|*.txt|All|*.*" gives two
            // entries; an odd number of parts makes the last pair index past the array and throw.
            var split = filter.Split('|');
            List<ResourceDialogFilterEntry> entryList = new List<ResourceDialogFilterEntry>();
            for (int i = 0; i < split.Length; i += 2)
                entryList.Add(new ResourceDialogFilterEntry(split[i], split[i + 1]));

            FilterEntries = entryList;

            // The first entry becomes the selected filter, which applies it to the tree; with no
            // entries the filter is cleared.
            SelectedFilter = filterEntries.FirstOrDefault();
        }

        /// <summary>
        /// Called, when the selected filter changed
        /// </summary>
        private void SelectedFilterChanged()
        {
            // A null filter removes filtering so all resources show.
            if (SelectedFilter != null)
                ApplyFilter(new ExtensionResourceFilter(SelectedFilter.Filter));
            else
                ApplyFilter(null);
        }



    }
}
