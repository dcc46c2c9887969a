using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM;
using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.Dialogs
{
    /// <summary>
    /// ViewModel for the SaveResourceDialog
    /// </summary>
    public class SaveResourceDialogVM : ProjectExplorerVM
    {
        /// <summary>
        /// The last selected folder in the SavedResourceDialog
        /// </summary>
        private static ResourceDirectoryEntry lastSelectedFolder;
        /// <summary>
        /// Enables/Disables remembering of the last selected folder
        /// </summary>
        private bool enableLastFolderChanges = false;

        /// <summary>
        /// The dialog's window
        /// </summary>
        public Window DialogWindow { get; set; }

        /// <summary>
        /// Available Filter Entries
        /// </summary>
        public List<ResourceDialogFilterEntry> FilterEntries { get { return filterEntries; } set { filterEntries = value; this.NotifyPropertyChanged("FilterEntries"); } }
        /// <summary>
        /// Selected filter entry
        /// </summary>
        public ResourceDialogFilterEntry SelectedFilter
        {
            get { return selectedFilter; }
            // Changing the selection reapplies the extension filter to the resource list right
            // away.
            set { if (selectedFilter != value) { selectedFilter = value; this.NotifyPropertyChanged("SelectedFilter"); SelectedFilterChanged(); } }
        }

        /// <summary>
        /// The resource name that was selected/entered
        /// </summary>
        public string SelectedResourceName { get { return selectedResourceName; } set { SelectedResourceVMs.ToList().ForEach(x => x.IsSelected = false); selectedResourceName = value; this.NotifyPropertyChanged("SelectedResourceName"); } }

        /// <summary>
        /// The OpenFileDialog-style filter string
        /// </summary>
        public string Filter { get { return filter; } set { filter = value; UpdateFilter(); } }
        /// <summary>
        /// The selected file
        /// </summary>
        public FileInfo SelectedFile { get; private set; }

        /// <summary>
        /// An additional file extension to append during file name validation
        /// (ignored if the file name already has this suffix)
        /// </summary>
        public string AppendExtension { get; set; } = null;

        // Backing Fields
        private ResourceDialogFilterEntry selectedFilter;
        private List<ResourceDialogFilterEntry> filterEntries = new List<ResourceDialogFilterEntry>();
        private string selectedResourceName = "";
        /// <summary>
        /// Must be in pipe-separated text/pattern pairs; an odd number of parts makes UpdateFilter
        /// index past the end.
        /// </summary>
        private string filter = Lang.SIM_FILTER_ALL_FILES;

        /// <summary>
        /// Creates a new view model
        /// </summary>
        /// <param name="mainWindowVM">The MainWindow's VM</param>
        /// <param name="serviceProvider">The application's service provider</param>
        public SaveResourceDialogVM(MainWindowVM mainWindowVM, IServicesProvider serviceProvider) : base(mainWindowVM, serviceProvider)
        {
            this.Title = Lang.CM_SELECT_RESOURCE_TITLE;

            // Filter entries are built first, so the first one is applied before the last folder
            // is restored.
            this.UpdateFilter();

            //Restore last selected folder
            if (lastSelectedFolder != null)
            {
                // The folder is static, so it is remembered across dialog instances; it is ignored
                // if not found in this tree.
                var lastFolder = this.FindFolderVM(lastSelectedFolder, this.Folders);
                if (lastFolder != null)
                {
                    //Select folder
                    BaseProjectTreeVM curr = lastFolder;
                    // Every ancestor is expanded so the restored folder is visible before it is
                    // scrolled into view.
                    while (curr != null) { curr.IsExpanded = true; curr = curr.ParentVM; }
                    lastFolder.IsSelected = true;

                    lastFolder.BringIntoView();
                }
            }

            // Enabled only now, so restoring the folder during construction does not overwrite the
            // remembered one.
            this.enableLastFolderChanges = true;
        }

        /// <inheritdoc />
        public override void OnResourceSelectionChanged()
        {
            OnResourceSelectionChanged(false);

            //Copy selected resource to editor
            var selectedResourceVM = this.SelectedResourceVMs.FirstOrDefault();
            if (selectedResourceVM != null)
            {
                if (selectedResourceVM.Resource is ResourceFileEntry fileEntry)
                    selectedResourceName = selectedResourceVM.Name;
                else
                    selectedResourceName = "";
                this.NotifyPropertyChanged("SelectedResourceName");
            }
        }

        /// <inheritdoc />
        protected override void OnFolderSelectionChanged(BaseProjectTreeVM selectedFolder)
        {
            base.OnFolderSelectionChanged(selectedFolder);

            //Remember selected folder
            if (this.enableLastFolderChanges)
            {
                // Selecting a project or component node forgets the remembered folder.
                if (selectedFolder is ProjectTreeFolderVM folderVM)
                    lastSelectedFolder = folderVM.Resource;
                else
                    lastSelectedFolder = null;
            }
        }

        /// <summary>
        /// Parses the OpenFileDialog-style filter string
        /// </summary>
        private void UpdateFilter()
        {
            var filterParts = this.filter.Split('|');
            var entries = new List<ResourceDialogFilterEntry>();
            // Parts are read in pairs: "Text|*.a;*.b|Text2|*.c" gives two entries.
            for (int i = 0; i < filterParts.Length; i += 2)
            {
                var entry = new ResourceDialogFilterEntry(filterParts[i], filterParts[i + 1]);
                entries.Add(entry);
            }
            this.FilterEntries = entries;
            // Goes through the setter, so the first entry's filter is applied at once.
            this.SelectedFilter = this.filterEntries.FirstOrDefault();
        }

        /// <summary>
        /// Event handler for changing the filter entry type in the resource dialogs
        /// </summary>
        private void SelectedFilterChanged()
        {
            if (this.SelectedFilter != null)
                this.ApplyFilter(new ExtensionResourceFilter(SelectedFilter.Filter));
            else
                this.ApplyFilter(null);
        }

        /// <summary>
        /// Ensures that the given filename is valid, and asks for confirmation if a file with the name already exists.
        /// Uses <see cref="SelectedResourceName"/> as the file name.
        /// </summary>
        /// <returns>Returns true if the filename is valid</returns>
        public bool ValidateFilename()
        {
            bool result = true;

            if (string.IsNullOrWhiteSpace(this.SelectedResourceName))
                return false;

            // The extension is only appended to typed names, never to an existing resource that
            // was picked.
            if (this.SelectedResourceVMs.Count == 0)
            {
                //Append extension if necessary
                if ((this.AppendExtension != null) && !this.SelectedResourceName.EndsWith(this.AppendExtension))
                {
                    this.SelectedResourceName += AppendExtension;
                }
            }

            // Needs a selected folder; the name is not checked for invalid path characters here.
            var path = Path.Combine(SelectedFolder.Directory.FullName, SelectedResourceName);
            if (File.Exists(path))
            {
                result = this.ServiceProvider.GetService<IMessageService>().ShowMessage(string.Format(Lang.CM_SAVE_RESOURCE_EXITS, SelectedResourceName),
                    System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxResult.No, Lang.CM_SAVE_RESOURCE_EXITS_TITLE, MessageType.Information, this.DialogWindow) !=
                    System.Windows.MessageBoxResult.No;
            }

            if (result == true)
            {
                // SelectedFile is set only on success, so a declined overwrite leaves the previous
                // value.
                this.SelectedFile = new FileInfo(path);
            }

            return result;
        }
    }
}
