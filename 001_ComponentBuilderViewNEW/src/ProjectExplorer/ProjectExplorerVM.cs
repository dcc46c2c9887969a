/*
 * Backs the project explorer panel, which shows a tree of project folders (Folders/FoldersView)
 * and, next to it, the resources of the folder picked in that tree (Resources/ResourcesView). When
 * the main window reports a project change, the tree is rebuilt around one top-level project node
 * and that node is selected. A tree selection reaches SelectedFolder through
 * OnFolderSelectionChanged. The SelectedFolder setter moves collection-change subscriptions to the
 * new folder and rebuilds the resource view models in UpdateResources. Each view model's type is
 * chosen by file extension in the static GetResourceVM. Resource selection feeds
 * SelectedResourceVMs, the property editor groups and command availability, and the add, remove,
 * import and export commands act on SelectedFolder or SelectedResourceVMs.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM;
using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceDirectoriesDialog;
using ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM;
using GeometryViewer.Model;
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// ViewModel for <see cref="ProjectExplorer"/>
    /// </summary>
    [ContextRibbonGroup(false)]
    public class ProjectExplorerVM : BaseDockWidgetVM
    {
        /// <summary>
        /// The order of the constructor matters: Resources, every command and SelectedResourceVMs
        /// are created before the closing call to MainWindowVM_ProjectChanged. That handler walks
        /// Resources, reads SelectedResourceVMs through OnResourceSelectionChanged and calls
        /// RaiseExecuteChanged on the commands, so any of them still being null at that point would
        /// throw.
        /// </summary>
        public ProjectExplorerVM(MainWindowVM mainWindowVM, IServicesProvider servicesProvider) : base("OutlinerVM", servicesProvider)
        {
            base.Title = Lang.CM_PROJECTEXPLORER_TITLE;
            base.PreferredPane = "PART_BottomToolPane";

            this.Folders = new ObservableCollection<ProjectTreeProjectVM>();
            this.FoldersView = CollectionViewSource.GetDefaultView(this.Folders);
            // Projects in the tree are sorted by Name, ascending. The live-sorting settings on the
            // next two lines re-sort the view when a project's Name changes, so no manual Refresh
            // is needed for renames.
            this.FoldersView.SortDescriptions.Add(new SortDescription(nameof(BaseProjectTreeVM.Name), ListSortDirection.Ascending));
            ((ListCollectionView)this.FoldersView).IsLiveSorting = true;
            ((ListCollectionView)this.FoldersView).LiveSortingProperties.Add(nameof(BaseProjectTreeVM.Name));

            this.mainWindowVM = mainWindowVM;
            // After this subscription, every later project switch rebuilds the tree. A project
            // that is already open at construction time raises no event, so the constructor calls
            // the handler itself at its end.
            this.mainWindowVM.ProjectChanged += this.MainWindowVM_ProjectChanged;

            // This starts as an empty placeholder. UpdateResources replaces the whole instance
            // each time a folder is selected.
            this.Resources = new ObservableCollection<BaseResourceVM>();

            this.AddResourceCommand = new LCommand(
                (x) => { this.OnAddResourceCommand(); },
                (x) => this.OnAddResourceCommand_CanExecute());

            // The command parameter is unboxed to ProjectExplorerCommandSource. It decides whether
            // the new directory is selected and put into rename mode in the resource list or in
            // the folder tree.
            this.AddResourceDirectoryCommand = new LCommand(
                (x) => { this.OnAddResourceDirectoryCommand((ProjectExplorerCommandSource)x); },
                (x) => this.OnAddResourceDirectoryCommand_CanExecute());

            this.AddLinkedResourceCommand = new LCommand(
                (x) => { this.OnAddLinkedResourceCommand(); },
                (x) => this.OnAddLinkedResourceCommand_CanExecute());

            this.NewGeometryResourceCommand = new LCommand(
                (x) => { this.OnNewGeometryResourceCommand(); },
                (x) => this.OnNewGeometryResourceCommand_CanExecute());

            this.NewSiteplannerResourceCommand = new LCommand(
               (x) => { this.OnNewSiteplannerResourceCommand(); },
               (x) => this.OnNewSiteplannerResourceCommand_CanExecute());

            this.NewMapResourceCommand = new LCommand((x) => { this.OnNewMapResourceCommand(); },
               (x) => this.OnNewMapResourceCommand_CanExecute()); 
            
            this.AddSubProjectCommand = new LCommand((x) => { this.OnAddSubProjectCommand(); },
               (x) => this.OnAddSubProjectCommand_CanExecute());

            // The remove, folder and user-component-list commands keep their concrete LCommand in
            // a private field and expose only ICommand. This lets the view model raise
            // RaiseExecuteChanged when selection or project state changes.
            this.removeCommand = new LCommand(
                (x) => { this.OnRemoveCommand(); },
               (x) => this.OnRemoveCommand_CanExecute());

            this.removeFolderCommand = new LCommand(
                (x) => { this.OnRemoveSelectedFolderCommand(); },
                (x) => this.OnRemoveSelectedFolderCommand_CanExecute());

            this.manageFolderCommand = new LCommand(
                (x) => { this.OnManageFolderCommand(); },
                (x) => this.OnManageFolderCommand_CanExecute());

            this.addUserComponentListCommand = new LCommand(
                (x) => { this.OnAddUserComponentList(); },
                (x) => this.OnAddUserComponentList_CanExecute());

            // Export is only available when every selected resource is a geometry resource; see
            // OnExportGeometryWithRelationsCommand_CanExecute.
            this.ExportGeometryWithRelationsCommand = new LCommand(
                x => this.OnExportGeometryWithRelationsCommand(),
                x => this.OnExportGeometryWithRelationsCommand_CanExecute());

            this.ImportGeometryWithRelationsCommand = new LCommand(
                x => this.OnImportGeometryWithRelationsCommand(),
                X => this.OnImportGeometryWithRelationsCommand_CanExecute());

            // Starting with an empty list means the CanExecute checks that read Count or call Any
            // work before anything has been selected.
            this.SelectedResourceVMs = new List<BaseResourceVM>();

            //Initialize with current settings
            if (this.mainWindowVM.IsProjectOpen)
                this.MainWindowVM_ProjectChanged(null, EventArgs.Empty);
        }



        /// <summary>
        /// Holds the filter last passed to ApplyFilter, which may be null. UpdateResources
        /// reapplies it to each freshly built resource view model, so a filter set while no project
        /// is open still takes effect later.
        /// </summary>
        private IResourceFilter filter;

        private MainWindowVM mainWindowVM;
        /// <summary>
        /// Gets the main window view model
        /// </summary>
        public MainWindowVM MainWindowVM { get { return this.mainWindowVM; } }

        /// <summary>
        /// Gets the collection of view model for all configured top level projects
        /// </summary>
        public ObservableCollection<ProjectTreeProjectVM> Folders { get; private set; }
        /// <summary>
        /// Gets the view for <see cref="Folders"/>
        /// </summary>
        public System.ComponentModel.ICollectionView FoldersView { get; private set; }

        private ObservableCollection<BaseResourceVM> resources;
        /// <summary>
        /// Gets all resources in the current folder
        /// </summary>
        public ObservableCollection<BaseResourceVM> Resources
        {
            get { return resources; }
            // The setter raises a change notification because UpdateResources swaps in a new
            // collection instead of editing the old one. Bindings would otherwise keep showing the
            // previous folder's items.
            private set { resources = value; this.NotifyPropertyChanged(nameof(Resources)); }
        }

        private ICollectionView resourcesView;
        /// <summary>
        /// Gets the view for <see cref="Resources"/>
        /// </summary>
        public ICollectionView ResourcesView
        {
            get { return resourcesView; }
            // This is replaced by the default view of each new Resources collection, so the sort
            // and filter setup belongs to that collection alone.
            set { resourcesView = value; this.NotifyPropertyChanged(nameof(ResourcesView)); }
        }


        private BaseProjectTreeVM selectedFolder;
        /// <summary>
        /// Gets the selected folder
        /// </summary>
        public BaseProjectTreeVM SelectedFolder
        {
            get => this.selectedFolder;
            // The steps run in a fixed order: detach from the old folder, assign the field,
            // rebuild the list, then attach to the new folder. UpdateResources reads
            // SelectedFolder, so the field has to be set first. Assigning null clears the resource
            // list. Assigning the same folder again still rebuilds it.
            private set
            {
                if (this.selectedFolder != null)
                {
                    ((INotifyCollectionChanged)this.selectedFolder.Resources).CollectionChanged -= this.SelectedFolder_Resource_CollectionChanged;

                    // The old project's user-component-list subscription is removed as well.
                    // Otherwise lists edited in a project that is no longer shown would keep
                    // triggering rebuilds.
                    this.selectedFolder.Project.AllProjectDataManagers.UserComponentLists.CollectionChanged -= this.UserComponentListRecord_CollectionChanged;
                }

                this.selectedFolder = value;

                this.UpdateResources();

                if (this.selectedFolder != null)
                {
                    ((INotifyCollectionChanged)this.selectedFolder.Resources).CollectionChanged += this.SelectedFolder_Resource_CollectionChanged;

                    // The subscription is made for any non-null folder, but the handler only
                    // reacts at the root (see below).
                    this.selectedFolder.Project.AllProjectDataManagers.UserComponentLists.CollectionChanged += this.UserComponentListRecord_CollectionChanged;
                }

                this.NotifyPropertyChanged(nameof(SelectedFolder));
            }
        }

        /// <summary>
        /// User component lists are only appended to the resource list of the root node, the one
        /// with a null ParentVM. Changes to those lists therefore only force a rebuild while the
        /// root is selected. The subscription exists only while SelectedFolder is non-null, so this
        /// dereference has a value.
        /// </summary>
        private void UserComponentListRecord_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(this.SelectedFolder.ParentVM == null)
                this.UpdateResources();
        }

        /// <summary>
        /// Gets the view models of the currently selected resources (<see cref="BaseResourceVM.IsSelected"/>)
        /// </summary>
        public List<BaseResourceVM> SelectedResourceVMs { get; private set; }

        /// <summary>
        /// Command to add a new resource
        /// </summary>
        public LCommand AddResourceCommand { get; private set; }
        /// <summary>
        /// Command to add a new resource directory
        /// </summary>
        public LCommand AddResourceDirectoryCommand { get; private set; }
        /// <summary>
        /// Command to add a new linked resource
        /// </summary>
        public LCommand AddLinkedResourceCommand { get; private set; }

        /// <summary>
        /// Command to add a new geometry resource
        /// </summary>
        public LCommand NewGeometryResourceCommand { get; private set; }
        /// <summary>
        /// Command to add a new siteplanner resource
        /// </summary>
        public LCommand NewSiteplannerResourceCommand { get; private set; }
        /// <summary>
        /// Command to add a new geomap resource
        /// </summary>
        public LCommand NewMapResourceCommand { get; private set; }

        /// <summary>
        /// Command che update the sub-project list
        /// </summary>
        public LCommand AddSubProjectCommand { get; private set; }

        private readonly LCommand removeCommand;
        /// <summary>
        /// Command to remove the selected resources
        /// </summary>
        public ICommand RemoveCommand => this.removeCommand;

        private readonly LCommand removeFolderCommand;
        /// <summary>
        /// Command to remove the selected folder
        /// </summary>
        public ICommand RemoveFolderCommand => this.removeFolderCommand;

        private readonly LCommand manageFolderCommand;
        /// <summary>
        /// Command to open the folder management
        /// </summary>
        public ICommand ManageFolderCommand => this.manageFolderCommand;

        /// <summary>
        /// Command to export the selected geometry, containing all their topology relations
        /// </summary>
        public ICommand ExportGeometryWithRelationsCommand { get; }
        /// <summary>
        /// Command to import the selected geometry, containing all their topology relations
        /// </summary>
        public ICommand ImportGeometryWithRelationsCommand { get; }

        private readonly LCommand addUserComponentListCommand;
        /// <summary>
        /// Command to create a new user component list
        /// </summary>
        public ICommand AddUserComponentListCommand => this.addUserComponentListCommand;

        /// <summary>
        /// Occurs when a resource should be brought into view in the TreeView
        /// </summary>
        public event EventHandler<BringResourceInViewEventArgs> BringResourceInView;

        /// <summary>
        /// Occurs when the resource selection changed
        /// </summary>
        public event EventHandler ResourceSelectionChanged;

        /// <summary>
        /// Calls the notification that the resource selection has changed
        /// </summary>
        protected virtual void NotifyResourceSelectionChanged()
        {
            // Subscribers are told after SelectedResourceVMs and PropertyGroups are already
            // updated, so they can read the new state.
            this.ResourceSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnAddResourceCommand()
        {
            //Add resource
            IOpenFileService filePicker = this.ServiceProvider.GetService<IOpenFileService>();
            // With no IOpenFileService registered, file stays null because of the null-conditional
            // call, and nothing is added.
            FileInfo file = filePicker?.OpenFile(Lang.CM_ADD_RESOURCE_DIALOG_TITILE, Lang.SIM_FILTER_ALL_FILES);

            if (file != null)
            {
                // The picked file is copied into the selected folder's directory. The collision
                // format is used to build a unique name when the name is taken.
                var copy = SelectedFolder.Project.CopyResourceAsContainedFileEntry(file, this.SelectedFolder.Directory, Lang.UTIL_GENERAL_COLLISION_FORMAT);
                // SelectResource only finds the copy if its view model is already in Resources.
                // That happens through SelectedFolder_Resource_CollectionChanged when the folder's
                // resource collection reports the addition.
                this.SelectResource(copy, true);
            }
        }
        private bool OnAddResourceCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen;
        }

        /// <summary>
        /// The first free name comes from PropertyNameIsAdmissible, and Item2 carries that name.
        /// The predicate accepts a candidate when no sibling has the same name: children of the
        /// directory for a folder node, or the asset manager's resources for a project node. Any
        /// other node type throws NotImplementedException.
        /// </summary>
        private void OnAddResourceDirectoryCommand(ProjectExplorerCommandSource source)
        {
            //Add resource
            string name = SIMULTAN.Utils.AdmissibilityQueries.PropertyNameIsAdmissible(Lang.CM_FOLDER_NEW_NAME_FORMAT, x =>
            {
                if (this.SelectedFolder is ProjectTreeFolderVM)
                    return !(this.SelectedFolder as ProjectTreeFolderVM).Resource.Children.Any(rc => rc.Name == x);
                else if (this.SelectedFolder is ProjectTreeProjectVM)
                    return !(this.SelectedFolder as ProjectTreeProjectVM).Project.AllProjectDataManagers.AssetManager.Resources.Any(rc => rc.Name == x);
                else throw new NotImplementedException("Unsupported project tree type");
            }, Lang.UTIL_GENERAL_COLLISION_FORMAT).Item2;

            // CreateResourceDirIn also gets the collision format, so it can adjust the name if
            // another check rejects the proposed one.
            var dir = SelectedFolder.Project.CreateResourceDirIn(name, SelectedFolder.Directory, Lang.UTIL_GENERAL_COLLISION_FORMAT);

            // The directory is selected where the command came from, and its IsEditing flag is set
            // so the user can rename it straight away in the list or in the tree.
            if (source == ProjectExplorerCommandSource.List)
            {
                var res = this.SelectResource(dir, true);
                res.IsEditing = true;
            }
            else if (source == ProjectExplorerCommandSource.Tree)
            {
                var fol = this.SelectTree(dir, true);
                fol.IsEditing = true;
            }
        }
        private bool OnAddResourceDirectoryCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen;
        }
        private void OnAddLinkedResourceCommand()
        {
            // Choosing the linked file, and any path registration that goes with it, happens
            // inside TryAddLinkedResourceAndPath. Only the target project and directory come from
            // this view model.
            Interactions.TryAddLinkedResourceAndPath(this.ServiceProvider, this.SelectedFolder.Project, this.SelectedFolder.Directory, false);
        }
        private bool OnAddLinkedResourceCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen;
        }
        private void OnNewGeometryResourceCommand()
        {
            // The target project is mainWindowVM.CurrentProject, while the target directory comes
            // from SelectedFolder. The dispatcher timer factory of the project data is passed on
            // to the new geometry resource.
            var newResource = mainWindowVM.CurrentProject.AddEmptyGeometryResource(SelectedFolder.Directory,
                Lang.CM_NEW_GM_RESOURCE_FILENAME, Lang.UTIL_GENERAL_COLLISION_FORMAT, mainWindowVM.ProjectData.DispatcherTimerFactory);
            // The new resource is selected, scrolled into view and put into rename mode.
            var resVM = this.SelectResource(newResource, true);
            resVM.IsEditing = true;
        }
        private bool OnNewGeometryResourceCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen;
        }
        private void OnNewSiteplannerResourceCommand()
        {
            // This works like the geometry case, but without a timer factory. The file name comes
            // from the site planner format string.
            var newResource = mainWindowVM.CurrentProject.AddEmptySitePlannerResource(SelectedFolder.Directory,
                Lang.CM_NEW_SP_RESOURCE_FILENAME, Lang.UTIL_GENERAL_COLLISION_FORMAT);

            var resVM = this.SelectResource(newResource, true);
            resVM.IsEditing = true;
        }
        private bool OnNewSiteplannerResourceCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen;
        }

        private void OnNewMapResourceCommand()
        {
            var newResource = mainWindowVM.CurrentProject.AddEmptyGeoMapResource(SelectedFolder.Directory,
               Lang.CM_NEW_GEOMAP_RESOURCE_FILENAME, Lang.UTIL_GENERAL_COLLISION_FORMAT);

            var resVM = this.SelectResource(newResource, true);
            resVM.IsEditing = true;
        }
        private bool OnNewMapResourceCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen;
        }

        private void OnAddSubProjectCommand()
        {
            // A null result leaves the project unchanged. Otherwise the chosen project is added as
            // a child of the current project.
            var sub = InteractionsWithProjects.TryChooseChildProjectFile(this.ServiceProvider, this.mainWindowVM.CurrentProject);
            if (sub != null) this.mainWindowVM.CurrentProject.Children.Add(sub);
        }
        private bool OnAddSubProjectCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen;
        }

        private void OnRemoveCommand()
        {
            // This keeps a reference to the current list. Removing items can rebuild Resources,
            // and OnResourceSelectionChanged then assigns a new list rather than changing this
            // one, so the loop still walks the original selection.
            var deleteList = this.SelectedResourceVMs;
            // confirm is null when no IMessageService is registered, which counts the same as
            // "No".
            var confirm = this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_PROJECTEXPLORER_RESOURCE_DELETE_CONFIRM,
                            MessageBoxButton.YesNo, MessageBoxResult.Yes, Lang.CM_WARNING, MessageType.Warning);
            if (confirm == MessageBoxResult.Yes)
            {
                foreach (var item in deleteList)
                {
                    var result = item.OnRemoveCommand();
                    // Item1 reports whether the resource was found and Item2 whether it was
                    // deleted. Feedback is shown per item, so a multi-selection can show several
                    // error boxes.
                    this.OnRemoveCommand_Feedback(result.Item1, result.Item2);
                }
            }
        }
        private bool OnRemoveCommand_CanExecute()
        {
            // Every selected resource must be writable. A single read-only item disables removal
            // of the whole selection.
            return mainWindowVM.IsProjectOpen && this.SelectedResourceVMs.Count > 0 && this.SelectedResourceVMs.All(x => !x.IsReadOnly);
        }

        private void OnRemoveSelectedFolderCommand()
        {
            var confirm = this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_PROJECTEXPLORER_RESOURCE_DELETE_CONFIRM,
                            MessageBoxButton.YesNo, MessageBoxResult.Yes, Lang.CM_WARNING, MessageType.Warning);
            if (confirm == MessageBoxResult.Yes)
            {
                // Only a ProjectTreeFolderVM carries a Resource to delete. The CanExecute check
                // limits this command to that node type.
                var result = this.mainWindowVM.CurrentProject.DeleteResource((this.SelectedFolder as ProjectTreeFolderVM).Resource);
                this.OnRemoveCommand_Feedback(result.found, result.deleted);
            }
        }
        private bool OnRemoveSelectedFolderCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen && this.SelectedFolder != null && this.SelectedFolder is ProjectTreeFolderVM;
        }

        /// <summary>
        /// The cases are checked in order. Not found shows the "missing" message. Found but not
        /// deleted shows the "open" message. Found and deleted shows nothing.
        /// </summary>
        private void OnRemoveCommand_Feedback(bool found, bool deleted)
        {
            if (!found)
            {
                this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(
                    string.Format(Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_DELETE_FAILED_DUE_TO_MISSING),
                    MessageBoxButton.OK, MessageBoxResult.OK, Lang.CM_ERROR, MessageType.Error);
            }
            else if (!deleted)
            {
                this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(
                    string.Format(Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_DELETE_FAILED_DUE_TO_OPEN),
                    MessageBoxButton.OK, MessageBoxResult.OK, Lang.CM_ERROR, MessageType.Error);
            }
        }

        private void OnAddUserComponentList()
        {
            // User component lists belong to the root node only; for any other folder this does
            // nothing.
            if (this.SelectedFolder.ParentVM == null)
            {
                var new_list = new SimUserComponentList(Lang.CM_USER_COMPONENT_LIST_NAME_FORMAT);
                // Adding to UserComponentLists raises CollectionChanged. While the root is
                // selected, UserComponentListRecord_CollectionChanged then rebuilds Resources, so
                // the new list's view model exists for SelectUserComponentList below.
                this.SelectedFolder.Project.AllProjectDataManagers.UserComponentLists.Add(new_list);

                var selected = this.SelectUserComponentList(new_list, false);
                selected.IsEditing = true;
            }
        }

        private bool OnAddUserComponentList_CanExecute()
        {
            return this.SelectedFolder != null && this.SelectedFolder.ParentVM == null;
        }

        private void OnManageFolderCommand()
        {
            // The CanExecute check is repeated, so executing the command with no open project does
            // nothing.
            if (this.OnManageFolderCommand_CanExecute())
            {
                // The dialog edits the directories of the current project's asset manager. It is
                // modal and owned by the main window.
                var dlg = new ResourceDirectoriesDialog.ResourceDirectoriesDialog(new ResourceDirectoriesDialog.ResourceDirectoriesDialogVM(this.mainWindowVM.CurrentProject.AllProjectDataManagers.AssetManager, this.ServiceProvider))
                {
                    Owner = this.MainWindowVM.Window
                };

                dlg.ShowWindowDialog();
            }
        }

        private bool OnManageFolderCommand_CanExecute()
        {
            return mainWindowVM.IsProjectOpen;
        }

        private void OnExportGeometryWithRelationsCommand()
        {
            if (this.OnExportGeometryWithRelationsCommand_CanExecute())
            {
                var file_picker = this.ServiceProvider.GetService<ISaveFileService>();
                // The filter string joins the geometry-zip filter and the all-files filter with
                // "|" so both appear in the save dialog.
                var file = file_picker?.SaveFile(Lang.CM_EXPORT_COMPONENT_TITLE,
                    Lang.SIM_FILTER_GEOZIP_FILES + "|" + Lang.SIM_FILTER_ALL_FILES,
                    Lang.CM_EXPORT_GEOMETRY_DEFAULT_NAME);

                if (file != null)
                {
                    // Only geometry view models are kept, and of their resources only
                    // ResourceFileEntry instances are passed on to the export.
                    var finalResources = this.SelectedResourceVMs.OfType<GeometryResourceVM>().Select(x => x.Resource).OfType<ResourceFileEntry>();
                    ProjectExportImport.ExportGeometryWithRelations(file, this.MainWindowVM.ProjectData, finalResources);
                }
            }
        }
        private bool OnExportGeometryWithRelationsCommand_CanExecute()
        {
            // An empty selection gives false. Otherwise every selected item must be a
            // GeometryResourceVM; for example, a geometry file plus a PDF gives false.
            if (this.SelectedResourceVMs.Any())
                return this.SelectedResourceVMs.All(x => x is GeometryResourceVM);

            return false;
        }

        private void OnImportGeometryWithRelationsCommand()
        {
            var file_picker = this.ServiceProvider.GetService<IOpenFileService>();
            var file = file_picker?.OpenFile(Lang.CM_IMPORT_GEOMETRY_DIALOG_TITILE,
                Lang.SIM_FILTER_GEOZIP_FILES + "|" + Lang.SIM_FILTER_ALL_FILES);

            if (file != null)
            {
                // The geometry is imported into the selected folder's directory of the current
                // project. The call returns the errors it collected.
                var errors = ProjectExportImport.ImportGeometryWithRelations(this.MainWindowVM.CurrentProject,
                    file, this.SelectedFolder.Directory, Lang.UTIL_GENERAL_COLLISION_FORMAT);

                if (errors.Any())
                {
                    var builder = new StringBuilder();
                    foreach (SimGeoIOError error in errors)
                        builder.AppendLine(string.Format(SimGeoErrorReasonTranslation.Translation[error.Reason], error.Data));

                    // Unlike the other calls, this GetService result is used without a null check.
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(builder.ToString(),
                        Lang.CM_GEO_IMPORT_ERROR_TITLE, MessageType.Error);
                }
            }
        }
        private bool OnImportGeometryWithRelationsCommand_CanExecute()
        {
            return this.SelectedFolder != null && this.mainWindowVM.IsProjectOpen;
        }

        /// <summary>
        /// Closes the current project
        /// </summary>
        /// <returns></returns>
        internal bool CloseProject()
        {
            return this.mainWindowVM.CloseProjectVM.CloseProject();
        }
        /// <summary>
        /// Opens the specified project
        /// </summary>
        /// <param name="project">The project</param>
        internal void OpenProject(HierarchicalProject project)
        {
            // Only a CompactProject is reopened, through the open-project flow, with a recent-file
            // entry stamped with the current time. Other HierarchicalProject types are ignored.
            if (project is CompactProject compact)
                this.mainWindowVM.OpenProjectVM.OpenProject(new Settings.RecentFileInfo(compact.ProjectFile, DateTime.Now), null, null);
        }

        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            // Clearing the selection first runs the setter's unsubscribe step while the old tree
            // view models still exist, before they are disposed on the next line.
            this.SelectedFolder = null;
            this.Folders.ForEach(x => x.Dispose());
            this.Folders.Clear();

            if (this.mainWindowVM.CurrentProject != null)
            {
                // Only one root node is ever created here: the current project. Child projects are
                // reached through its Folders.
                var topProject = new ProjectTreeProjectVM(this.mainWindowVM.CurrentProject, this, null, this.ServiceProvider);
                this.Folders.Add(topProject);
                // Refresh re-applies the Name sort to the freshly added root.
                this.FoldersView.Refresh();

                // Invoke on the calling thread's dispatcher runs the delegate before returning
                // when called from that thread, so selecting the root finishes before the commands
                // are refreshed below.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    // The root is selected, expanded and scrolled into view.
                    topProject.IsSelected = true;
                    topProject.IsExpanded = true;
                    topProject.BringIntoView();

                    //If selected not changed
                    if (this.SelectedFolder != topProject)
                        this.OnFolderSelectionChanged();
                });
            }

            // The CanExecute result of these commands depends on IsProjectOpen, which has just
            // changed, so each command is asked to re-query.
            this.AddResourceCommand.RaiseExecuteChanged();
            this.AddLinkedResourceCommand.RaiseExecuteChanged();
            this.NewGeometryResourceCommand.RaiseExecuteChanged();
            this.NewSiteplannerResourceCommand.RaiseExecuteChanged();
            this.NewMapResourceCommand.RaiseExecuteChanged();
            this.removeCommand.RaiseExecuteChanged();
            this.AddSubProjectCommand.RaiseExecuteChanged();
            this.manageFolderCommand.RaiseExecuteChanged();
            this.addUserComponentListCommand.RaiseExecuteChanged();
            this.AddResourceDirectoryCommand.RaiseExecuteChanged();
        }

        /// <summary>
        /// Method that is called when the selected folder changed. Should be called whenever resources are added to the folder that was selected when the project explorer was loaded
        /// </summary>
        public void OnFolderSelectionChanged()
        {
            // Selected nodes are collected from every root through GetSelected. If the current
            // SelectedFolder is still among them, nothing changes. Otherwise the first selected
            // node is used, or null when none is selected.
            var selected = this.Folders.SelectMany(x => x.GetSelected()).ToList();

            if (!selected.Contains(this.SelectedFolder))
                this.OnFolderSelectionChanged(selected.FirstOrDefault());
        }
        protected virtual void OnFolderSelectionChanged(BaseProjectTreeVM selectedFolder)
        {
            // Null, or a node that cannot hold resources, leaves SelectedFolder unchanged. For
            // example, clearing the tree selection keeps the previous folder's list on screen.
            if (selectedFolder != null && selectedFolder.IsResourceContainer)
            {
                this.SelectedFolder = selectedFolder;

                this.UpdateResources();
                // These two commands depend on which folder is selected, so they are re-queried
                // here rather than on project change alone.
                this.AddResourceDirectoryCommand.RaiseExecuteChanged();
                this.addUserComponentListCommand.RaiseExecuteChanged();
            }
        }

        private void UpdateResources()
        {
            // Old view models are detached and disposed before the new ones are built. Otherwise
            // their ExtensionChanged events would still reach this instance.
            foreach (var res in this.Resources)
            {
                res.ExtensionChanged -= this.Resource_ExtensionChanged;
                res.Dispose();
            }

            if (this.SelectedFolder == null)
            {
                // Clear keeps the same collection instance, so ResourcesView stays bound to it.
                this.Resources.Clear();
            }
            else
            {
                // The predicate accepts every entry, so each resource of the folder gets a view
                // model.
                var newRes = GetResourceVMs(
                   SelectedFolder.Resources,
                   SelectedFolder.Project,
                   SelectedFolder.Project.AllProjectDataManagers.AssetManager,
                   this,
                   ServiceProvider,
                   x => true);

                // Only the root node (null ParentVM) also lists the project's user component
                // lists, one UserComponentListResourceVM each, after the folder's resources.
                if (this.SelectedFolder.ParentVM == null)
                {
                    foreach (var ucl in this.SelectedFolder.Project.AllProjectDataManagers.UserComponentLists)
                        newRes.Add(new UserComponentListResourceVM(ucl, this, this.SelectedFolder.Project, this.ServiceProvider, true));
                }

                this.Resources = newRes;
                foreach (var resource in this.Resources)
                    resource.Filter(this.filter);

                // Resources is a new instance here, so this default view is new as well. The sort
                // description added below therefore does not pile up across rebuilds.
                ListCollectionView resView = CollectionViewSource.GetDefaultView(this.Resources) as ListCollectionView;
                resView.IsLiveFiltering = true;
                resView.SortDescriptions.Add(new SortDescription(nameof(BaseResourceVM.Name), ListSortDirection.Ascending));
                resView.IsLiveSorting = true;
                resView.LiveSortingProperties.Add(nameof(BaseResourceVM.Name));
                // Setting CustomSort on a ListCollectionView clears its SortDescriptions, so the
                // final order is the one from ResourceSorter: folders first, then by name.
                resView.CustomSort = new ResourceSorter();
                // Items whose IsMatch is false are hidden from the list, but stay in Resources.
                resView.Filter = this.ResourceViewFilter;
                this.ResourcesView = resView;
            }

            foreach (var res in this.Resources)
                res.ExtensionChanged += this.Resource_ExtensionChanged;

            // The selection is recomputed from the new view models. Usually nothing is selected
            // yet, so PropertyGroups becomes null.
            this.OnResourceSelectionChanged();
        }

        /// <summary>
        /// A changed extension can call for a different view model type. For example, renaming
        /// "a.txt" to "a.pdf" replaces the DefaultResourceVM with a PDFResourceVM. The old model is
        /// detached and disposed, and a new one is built by GetResourceVM and subscribed.
        /// </summary>
        private void Resource_ExtensionChanged(object sender, EventArgs e)
        {
            //Recreate resource vm based on new extension
            var vm = sender as BaseResourceVM;
            var res = vm.Resource;

            vm.ExtensionChanged -= this.Resource_ExtensionChanged;
            vm.Dispose();

            var newVM = GetResourceVM(res,
                SelectedFolder.Project,
                SelectedFolder.Project.AllProjectDataManagers.AssetManager,
                this, ServiceProvider);

            newVM.ExtensionChanged += this.Resource_ExtensionChanged;

            // The new model is appended at the end of the collection. The custom sort of the view
            // places it back in order, and the entry is then selected and scrolled into view.
            this.Resources.Remove(vm);
            this.Resources.Add(newVM);
            this.SelectResource(res, true);
        }

        private void SelectedFolder_Resource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Resource view models track the selected folder's collection one change at a time.
            // Add creates one model per new entry. Remove drops the first model whose Resource
            // matches each old entry and detaches it. Reset rebuilds the whole list. Replace and
            // Move throw.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (ResourceEntry newRes in e.NewItems)
                    {
                        var res = GetResourceVM(newRes, SelectedFolder.Project, SelectedFolder.Project.AllProjectDataManagers.AssetManager, this, ServiceProvider);
                        Resources.Add(res);
                        res.ExtensionChanged += this.Resource_ExtensionChanged;
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (ResourceEntry oldRes in e.OldItems)
                    {
                        if (this.Resources.RemoveFirst(x => x.Resource == oldRes, out ResourceVM.BaseResourceVM removed))
                        {
                            removed.ExtensionChanged -= this.Resource_ExtensionChanged;
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Reset:
                    this.UpdateResources();
                    break;
                default:
                    throw new NotImplementedException("Operation not implemented. Call the maintainer");
            }
        }

        /// <summary>
        /// Method that is called when the resource selection changed
        /// </summary>
        public virtual void OnResourceSelectionChanged()
        {
            this.OnResourceSelectionChanged(true);
        }
        /// <summary>
        /// Method that is called when the resource selection changed
        /// </summary>
        /// <param name="showPropertyEditor">If true, the resources are shown in the property editor</param>
        protected void OnResourceSelectionChanged(bool showPropertyEditor)
        {
            // A new list is built from the IsSelected flags each time, so any earlier reference to
            // the selection keeps its old contents.
            this.SelectedResourceVMs = this.Resources.Where(x => x.IsSelected).ToList();
            this.removeCommand.RaiseExecuteChanged();

            //Update property editor
            if (showPropertyEditor && this.SelectedResourceVMs.Count > 0)
            {
                string groupTitle;
                // One item shows its name in the title; several show their count.
                if (this.SelectedResourceVMs.Count == 1)
                    groupTitle = string.Format(Lang.CM_RESOURCE_GROUP_SINGLE, this.SelectedResourceVMs[0].Name);
                else
                    groupTitle = string.Format(Lang.CM_RESOURCE_GROUP_MULTIPLE, this.SelectedResourceVMs.Count);

                // User component lists are counted in the title but get no property editor. For
                // example, two files and one list give a title formatted with 3 and only two
                // editors.
                this.PropertyGroups = new List<PropertyItemsGroup>()
                {
                    new PropertyItemsGroup(groupTitle, "resourcegroup", this.SelectedResourceVMs.Where(x => !(x is UserComponentListResourceVM)).Select(x => new PropertyEditorTypeDescriptor<ResourcePropertyDescriptor>(new ResourcePropertyVM(x.Resource, x.Project, this.ServiceProvider), (prop, val) => new ResourcePropertyDescriptor(prop, x.Resource, this.mainWindowVM.ProjectData.UsersManager))))
                };
            }
            else
            {
                //Input isn't resources
                this.PropertyGroups = null;
            }

            this.NotifyResourceSelectionChanged();
        }

        /// <summary>
        /// Applies the filter to the folder tree
        /// </summary>
        /// <param name="filter">The filter</param>
        public void ApplyFilter(IResourceFilter filter)
        {
            // The filter is stored even when no project is open, so UpdateResources can apply it
            // later.
            this.filter = filter;

            if (this.mainWindowVM.IsProjectOpen)
            {
                if (filter != null)
                {
                    // GetTreeFilter yields a node filter and a project regex, and every root
                    // applies them to its subtree. A null filter clears both.
                    var folFilter = filter.GetTreeFilter();
                    this.Folders.ForEach(x => x.Filter(folFilter.filter, folFilter.projectRegex));
                }
                else
                    this.Folders.ForEach(x => x.Filter(null, null));

                this.FoldersView.Refresh();

                //Update Resources
                this.Resources.ForEach(x => x.Filter(filter));
                // ResourcesView is null until a folder has been selected for the first time.
                this.ResourcesView?.Refresh();
            }
        }

        /// <summary>
        /// Orders resource view models by two levels: FolderResourceVMs get level 0 and every other
        /// type level 100. Within the same level they are compared by Name with string.CompareTo.
        /// For example, folder "z" comes before file "a", while files "b" and "a" give "a", "b".
        /// </summary>
        private class ResourceSorter : IComparer
        {
            public int Compare(object x, object y)
            {
                //first the folders, then the resources
                if (x is BaseResourceVM resx && y is BaseResourceVM resy)
                {
                    var levelx = x is FolderResourceVM ? 0 : 100;
                    var levely = y is FolderResourceVM ? 0 : 100;

                    if (levelx == levely)
                        return resx.Name.CompareTo(resy.Name);
                    else
                        return levelx < levely ? -1 : 1;
                }

                // A non-BaseResourceVM on either side throws, so only resource view models may be
                // put into a view that uses this sorter.
                throw new NotSupportedException("Only BaseResourceVMs can be compared");
            }
        }

        #region Static Methods

        /// <summary>
        /// Converts a set of resource entries to view models
        /// </summary>
        /// <param name="resources">The resources that should be converted</param>
        /// <param name="project">The project that contains the resources</param>
        /// <param name="assetManager">The asset manager that manages the resources</param>
        /// <param name="parentVM">The project explorer</param>
        /// <param name="servicesProvider">The service provider</param>
        /// <param name="canConvert">A predicate that determines if a resource entry can be converted</param>
        /// <returns>The resource VMs</returns>
        public static ObservableCollection<BaseResourceVM> GetResourceVMs(
            IEnumerable<ResourceEntry> resources,
            HierarchicalProject project,
            AssetManager assetManager,
            ProjectExplorerVM parentVM,
            IServicesProvider servicesProvider,
            Predicate<ResourceEntry> canConvert)
        {
            ObservableCollection<BaseResourceVM> vms = new ObservableCollection<BaseResourceVM>();
            // Entries rejected by canConvert are skipped; the rest keep their original order.
            foreach (var res in resources.Where(x => canConvert(x)))
                vms.Add(GetResourceVM(res, project, assetManager, parentVM, servicesProvider));

            return vms;
        }

        /// <summary>
        /// Gets the resource vm for a resource
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="project">The project that contains the resource</param>
        /// <param name="assetManager">The asset manager that manages the resource</param>
        /// <param name="parentVM">The project explorer</param>
        /// <param name="servicesProvider">The service provider</param>
        /// <returns>The resource vm</returns>
        public static BaseResourceVM GetResourceVM(ResourceEntry resource,
            HierarchicalProject project,
            AssetManager assetManager, ProjectExplorerVM parentVM,
            IServicesProvider servicesProvider)
        {
            // Directories always become FolderResourceVMs, whatever their name.
            if (resource is ResourceDirectoryEntry directory)
                return new FolderResourceVM(directory, parentVM, project, servicesProvider);

            // Path.GetExtension includes the leading dot. The comparisons below are exact and
            // case-sensitive, so "X.PDF" falls through to DefaultResourceVM.
            var ext = Path.GetExtension(resource.CurrentFullPath);

            // A ".simgeo" path is only treated as geometry when CurrentFullPath is not exactly
            // "?". Otherwise it, like any extension that matches nothing here, becomes a
            // DefaultResourceVM.
            if (ext == ".pdf")
                return new PDFResourceVM(resource, parentVM, project, servicesProvider);
            else if (ext == ".simgeo" && resource.CurrentFullPath != "?")
                return new GeometryResourceVM(resource, parentVM, project, parentVM.mainWindowVM.ComponentListVM, servicesProvider);
            else if (ext == ".gmdxf")
                return new GeoMapResourceVM(resource, parentVM, project, servicesProvider);
            else if (ext == ".spdxf")
                return new SitePlannerResourceVM(resource, parentVM, project, servicesProvider);
            else
                return new DefaultResourceVM(resource, parentVM, project, servicesProvider);
        }

        /// <summary>
        /// Default opening behavior of an asset (e.g. opens an pdf file with a pdf reader). Needs to
        /// be static because the context menu can be opened from other places.
        /// </summary>
        /// <param name="asset">The asset</param>
        /// <param name="project">The hierarchical project that contains the asset</param>
        /// <param name="mainWindowVM">The main window view model</param>
        /// <param name="serviceProvider">The service provider</param>
        public static void Open(Asset asset, HierarchicalProject project, MainWindowVM mainWindowVM, IServicesProvider serviceProvider)
        {
            var assetManager = project.AllProjectDataManagers.AssetManager;

            // The same extension dispatch as GetResourceVM, but it calls the static open behaviour
            // of each resource type instead of building a list item.
            var ext = Path.GetExtension(asset.Resource.CurrentFullPath);

            if (ext == ".pdf")
            {
                // ContainedObjectId is read as a page number. A value that does not parse, such as
                // "abc", opens page 1, and "5" opens page 5.
                if (!int.TryParse(asset.ContainedObjectId, out int page))
                    page = 1;
                PDFResourceVM.Open(asset.Resource, page, serviceProvider);
            }
            else if (ext == ".simgeo" && asset.Resource.CurrentFullPath != "?")
            {
                ulong geoId = ulong.MaxValue;
                ulong.TryParse(asset.ContainedObjectId, out geoId);
                // A temporary GeometryResourceVM is built just to open the file at the geometry id
                // parsed from ContainedObjectId.
                GeometryResourceVM res = new GeometryResourceVM(asset.Resource, mainWindowVM.ProjectExplorerVM, project, mainWindowVM.ComponentListVM, serviceProvider);
                res.Open(geoId);
            }
            else if (ext == ".gmdxf")
                GeoMapResourceVM.Open(asset.Resource as ResourceFileEntry, serviceProvider);
            else if (ext == ".spdxf")
                SitePlannerResourceVM.Open(asset.Resource as ResourceFileEntry, serviceProvider, mainWindowVM.ValueMappingToolVM);
            else
                DefaultResourceVM.Open(asset.Resource, serviceProvider);
        }

        #endregion

        #region Tree Stuff

        /// <summary>
        /// Gets all project tree vms that contain the provided resource
        /// </summary>
        /// <param name="entry">The resource entry</param>
        /// <returns>The project tree vms</returns>
        public List<BaseProjectTreeVM> TreeVMHierarchy(ResourceEntry entry)
        {
            // find all tree nodes that present a specific folder (resource directory)
            if (this.Folders.Count > 0)
            {
                // build hierarchy
                var folderHierarchy = new List<ResourceEntry>() { entry };
                // The list is built from the entry upward through its parent directories, so entry
                // C inside B inside A gives [C, B, A]. The walk stops at the first parent that is
                // not a directory.
                ResourceEntry tmp = entry;
                while (tmp.Parent != null)
                {
                    if (tmp.Parent is ResourceDirectoryEntry parentDir)
                    {
                        folderHierarchy.Add(parentDir);
                        tmp = parentDir;
                    }
                    else
                        break;
                }

                // find root folder in the tree (this is a bit hacky)
                BaseProjectTreeVM current = this.Folders.First();
                // Only the first root node is searched, and it is always the first item of the
                // result.
                List<BaseProjectTreeVM> foundFolders = new List<BaseProjectTreeVM>() { current };

                // The tree is walked from the outermost folder inward. For [C, B, A] the steps
                // match A, then B, then C, giving [root, A, B, C]. The entry itself must match a
                // ProjectTreeFolderVM, otherwise NotImplementedException is thrown.
                for (int i = folderHierarchy.Count - 1; i >= 0; i--)
                {
                    current = current.Folders.FirstOrDefault(x => x is ProjectTreeFolderVM projFolder && projFolder.Resource == folderHierarchy[i]);
                    if (current != null)
                        foundFolders.Add(current);
                    else
                        throw new NotImplementedException("Folder not found in top-level projects. Hierarchical projects are not supported");
                }

                return foundFolders;
            }

            // With no roots in the tree the result is empty, not null.
            return new List<BaseProjectTreeVM>();
        }

        /// <summary>
        /// Select (and focus) a folder in the folder treeview
        /// </summary>
        /// <param name="directory">The folder path</param>
        /// <param name="focus">If true, the resource is focused in the Folder Tree</param>
        /// <returns>The selected resource VM</returns>
        public BaseProjectTreeVM SelectTree(ResourceDirectoryEntry directory, bool focus = false)
        {
            //Deselect all (all items from previous selected project)
            this.DeselectAllTree();

            // find all tree nodes that present a specific folder (resource directory)
            if (this.Folders.Count > 0)
            {
                // Every node before the last is an ancestor, so for [root, A, B, C] the nodes
                // root, A and B are expanded and C is selected.
                var foundFolders = this.TreeVMHierarchy(directory);

                for (int i = foundFolders.Count - 2; i >= 0; --i)
                    foundFolders[i].IsExpanded = true;

                var fol = foundFolders[foundFolders.Count - 1];
                fol.IsSelected = true;

                if (focus)
                    fol.BringIntoView();

                return fol;
            }

            // Null is returned only when the tree has no roots, for example when no project is
            // open.
            return null;
        }

        /// <summary>
        /// Select (and focus) a resource vm
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="focus">If true, the resource is focused in the List</param>
        /// <returns>The selected resource vm</returns>
        public BaseResourceVM SelectResource(ResourceEntry resource, bool focus = false)
        {
            // The match is by entry reference. If no view model wraps the entry, nothing is
            // deselected and null is returned, so callers that set IsEditing on the result depend
            // on the entry already being listed.
            var resVM = this.Resources.FirstOrDefault(x => x.Resource == resource);
            if (resVM != null)
            {
                //Deselect all others
                this.Resources.Where(x => x != resVM).ForEach(x => x.IsSelected = false);
                resVM.IsSelected = true;

                if (focus)
                    this.BringResourceInView?.Invoke(this, new BringResourceInViewEventArgs() { Resource = resVM });
            }

            return resVM;
        }

        /// <summary>
        /// Select (and focus) a user component list
        /// </summary>
        /// <param name="ucl">The user component list</param>
        /// <param name="focus">If true, the resource is focused in the List</param>
        /// <returns></returns>
        public BaseResourceVM SelectUserComponentList(SimUserComponentList ucl, bool focus = false)
        {
            // User component lists are matched by the wrapped list instance rather than by a
            // ResourceEntry. Otherwise this behaves like SelectResource.
            var resVM = this.Resources.FirstOrDefault(x => x is UserComponentListResourceVM ucv && ucv.UserComponentList == ucl);
            if (resVM != null)
            {
                //Deselect all others
                this.Resources.Where(x => x != resVM).ForEach(x => x.IsSelected = false);
                resVM.IsSelected = true;

                if (focus)
                    this.BringResourceInView?.Invoke(this, new BringResourceInViewEventArgs() { Resource = resVM });
            }

            return resVM;
        }

        /// <summary>
        /// Deselect all tree items
        /// </summary>
        public void DeselectAllTree()
        {
            foreach (ProjectTreeProjectVM item in Folders)
                DeselectAllTree(item);
        }
        /// <summary>
        /// Clears the selection recursively, depth first, through every child in Folders.
        /// </summary>
        private void DeselectAllTree(BaseProjectTreeVM item)
        {
            item.IsSelected = false;
            foreach (var child in item.Folders)
                DeselectAllTree(child);
        }

        private bool ResourceViewFilter(object obj)
        {
            // Shows a resource only while its IsMatch is true. Objects of any other type are
            // always hidden.
            if (obj is BaseResourceVM resource)
                return resource.IsMatch;

            return false;
        }

        /// <summary>
        /// Recursive search for the tree node with the specified directory
        /// </summary>
        /// <param name="dir">The directory</param>
        /// <param name="current">The current node</param>
        /// <returns></returns>
        protected ProjectTreeFolderVM FindFolderVM(ResourceDirectoryEntry dir, IEnumerable<BaseProjectTreeVM> current)
        {
            // Searches depth first, checking each node before its children, and returns the first
            // folder node whose Resource is dir. Null means no node in the given subtree wraps
            // that directory.
            foreach (var c in current)
            {
                if (c is ProjectTreeFolderVM ptfVM && ptfVM.Resource == dir)
                    return ptfVM;

                var res = FindFolderVM(dir, c.Folders);
                if (res != null)
                    return res;
            }

            return null;
        }

        #endregion
    }
}
