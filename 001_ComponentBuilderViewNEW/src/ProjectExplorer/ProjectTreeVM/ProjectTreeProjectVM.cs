/*
 * Shows a hierarchical project as a node in the project explorer tree, with child nodes for a
 * component list (nested projects only), the asset manager's directory entries and the project's
 * child projects, added in that order. The constructor builds these nodes once, then keeps Folders
 * in step by handling collection changes on the project's Children and on the asset manager's
 * Resources; Dispose detaches both handlers and disposes every child node. Two commands detach
 * this project from its parent or reopen it as the current project. Drag and drop copies, moves or
 * links resources into the project.
 */
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM
{
    /// <summary>
    /// ViewModel for a DataSet folder
    /// </summary>
    public class ProjectTreeProjectVM : BaseProjectTreeVM
    {
        /// <summary>
        /// The project the folder corresponds to
        /// </summary>
        private HierarchicalProject project;
        /// <summary>
        /// The project the folder corresponds to
        /// </summary>
        public override HierarchicalProject Project { get { return project; } }
        /// <summary>
        /// The project's asset manager
        /// </summary>
        public AssetManager AssetManager { get { return Project.AllProjectDataManagers.AssetManager; } }

        /// <inheritdoc />
        public override string Name { get => Project.Name; set { } }
        /// <inheritdoc />
        public override IEnumerable<ResourceEntry> Resources { get { return Project.AllProjectDataManagers.AssetManager.Resources; } }
        /// <inheritdoc />
        public override DirectoryInfo Directory => Project.ProjectUnpackFolder;


        /// <inheritdoc/>
        public override bool IsReadOnly => true;

        /// <inheritdoc/>
        public override bool IsResourceContainer => true;



        /// <summary>
        /// The command that removes the selected project as child of its parents
        /// </summary>
        public ICommand RemoveAsChildProjectCommand { get; private set; }

        /// <summary>
        /// The command that opens the selected project
        /// </summary>
        public ICommand OpenAsChildProjectCommand { get; private set; }

        /// <summary>
        /// Creates a new ViewModel
        /// </summary>
        /// <param name="project">The project</param>
        /// <param name="controlVM">The component list control</param>
        /// <param name="parentVM">The parent ViewModel, if there is one. For the project root folder, this will be null.</param>
        /// <param name="serviceProvider">The application's service provider</param>
        public ProjectTreeProjectVM(HierarchicalProject project, ProjectExplorerVM controlVM, BaseProjectTreeVM parentVM, IServicesProvider serviceProvider) : base(controlVM, parentVM, serviceProvider)
        {
            this.project = project;
            // The handler is attached before the Children snapshot below is taken, so a child
            // added while the tree is being built still gets a node.
            this.project.Children.CollectionChanged += ProjectChildren_CollectionChanged;

            // CanExecute is re-evaluated by the command, so the menu entry is disabled whenever
            // OnRemoveAsChildProjectCommand_CanExecute returns false.
            this.RemoveAsChildProjectCommand = new LCommand(x =>
            {
                this.OnRemoveAsChildProjectCommand();
            }, x => this.OnRemoveAsChildProjectCommand_CanExecute());

            this.OpenAsChildProjectCommand = new LCommand(x =>
            {
                this.OnOpenAsChildProjectCommand();
            }, x => this.OnOpenAsChildProjectCommand_CanExecute());

            // do not show components folder for project root folder
            if (parentVM != null) //is not root folder
                this.Folders.Add(new ProjectTreeComponentListVM(project, controlVM, this, serviceProvider));

            //Subfolders
            foreach (var resource in project.AllProjectDataManagers.AssetManager.Resources.Where(x => x is ResourceDirectoryEntry))
                this.Folders.Add(new ProjectTreeFolderVM((ResourceDirectoryEntry)resource, this.project, controlVM, this, this.ServiceProvider));

            //Child projects
            foreach (var p in project.Children.ToArray())
            {
                // Each child project node builds its own subtree recursively through this same
                // constructor, so nesting of any depth is shown.
                this.Folders.Add(new ProjectTreeProjectVM(p, controlVM, this, this.ServiceProvider));
            }

            //Resources in main folder
            ((INotifyCollectionChanged)this.project.AllProjectDataManagers.AssetManager.Resources).CollectionChanged += Resources_CollectionChanged;
            // A warning is raised if any entry in the asset manager's Resources reports Exists as
            // false. For example, one missing file among ten entries is enough to set HasWarnings
            // and show the missing-child text.
            var containsMissingChildren = project.AllProjectDataManagers.AssetManager.Resources.Any(x => !x.Exists);
            if (containsMissingChildren)
                this.WarningText = Lang.CM_PROJECTEXPLORER_MISSING_CHILD;
            HasWarnings = containsMissingChildren;

            // Nodes start expanded, so a newly built tree shows its first level without user
            // interaction.
            this.IsExpanded = true;
        }

        /// <summary>
        /// Property changed handler for the subprojects
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event data</param>
        private void ProjectChildren_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only HierarchicalProject items get a node. Other item types in NewItems are
                    // skipped without error.
                    foreach (var item in e.NewItems)
                    {
                        if (item is HierarchicalProject project)
                            this.Folders.Add(new ProjectTreeProjectVM(project, this.ControlVM, this, this.ServiceProvider));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is HierarchicalProject hProject)
                        {
                            // Nodes are matched by GlobalID rather than by reference, and only the
                            // first match is removed. The removed node is disposed so that it
                            // drops its own event subscriptions.
                            if (this.Folders.RemoveFirst(x => x is ProjectTreeProjectVM projectVM && projectVM.project.GlobalID == hProject.GlobalID, out var removedItem))
                                removedItem.Dispose();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset disposes and removes every node in Folders, including the component
                    // list and folder nodes, not only the project nodes.
                    Folders.ForEach(x => x.Dispose());
                    Folders.Clear();
                    break;
                default:
                    // Move and Replace actions are not handled and raise an exception.
                    throw new NotImplementedException("Operation not implemented. Call 911 or GP");
            }
        }

        /// <summary>
        /// Property changed handler for ProjectResources
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event data</param>
        private void Resources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        // Only directory entries become folder nodes; file entries added at this
                        // level change nothing in Folders.
                        if (item is ResourceDirectoryEntry rDir)
                            this.Folders.Add(new ProjectTreeFolderVM(rDir, this.project, this.ControlVM, this, this.ServiceProvider));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is ResourceDirectoryEntry dir)
                        {
                            // Folder nodes are matched by reference to the same
                            // ResourceDirectoryEntry and disposed once removed.
                            if (this.Folders.RemoveFirst(x => x is ProjectTreeFolderVM folderVM && folderVM.Resource == dir, out var removedItem))
                                removedItem.Dispose();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    Folders.ForEach(x => x.Dispose());
                    Folders.Clear();
                    break;
                default:
                    throw new NotImplementedException("Operation not implemented. Call 911 or BS");
            }
        }

        /// <summary>
        /// Event handler for <see cref="RemoveAsChildProjectCommand"/>
        /// </summary>
        private void OnRemoveAsChildProjectCommand()
        {
            // Get parent project
            var parentProject = this.ParentVM?.Project;
            // Nothing happens for the root node, whose ParentVM is null, or when either project is
            // missing.
            if (parentProject == null || project == null) return;
            // The parent node's project must really be listed in ParentProjects. Otherwise the
            // command returns without asking the user.
            if (!project.ParentProjects.Any(x => x.GlobalID == parentProject.GlobalID)) return;

            // With no IMessageService registered, messageResult is null. It then does not equal
            // Yes, so the command returns without removing anything.
            var messageResult = this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_PROJECTEXPLORER_CHILD_DELETE_CONFIRM,
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxResult.Yes, Lang.CM_WARNING, MessageType.Warning);
            if (messageResult != System.Windows.MessageBoxResult.Yes) return;

            // Remove child from parent
            parentProject.Children.Remove(project);
        }

        /// <summary>
        /// Checks if <see cref="OnRemoveAsChildProjectCommand"/> can be executed
        /// </summary>
        /// <returns>Returns true if the command can be executed</returns>
        private bool OnRemoveAsChildProjectCommand_CanExecute()
        {
            // The command is enabled only for a loaded project with at least one parent project.
            return project.IsLoaded && project.ParentProjects.Count > 0;
        }

        /// <summary>
        /// Event handler for <see cref="OpenAsChildProjectCommand"/>
        /// </summary>
        private void OnOpenAsChildProjectCommand()
        {
            // If CloseProject returns false, the current project stays open and this project is
            // not opened.
            if (!this.ControlVM.CloseProject()) return;
            this.ControlVM.OpenProject(this.Project);
        }

        /// <summary>
        /// Checks if <see cref="OpenAsChildProjectCommand"/> can be executed
        /// </summary>
        /// <returns>Returns true if the command can be executed</returns>
        private bool OnOpenAsChildProjectCommand_CanExecute()
        {
            // Only nested project nodes can be reopened. The root node has no ParentVM, so the
            // command is disabled there.
            return (this.ParentVM != null) && (this.ParentVM is ProjectTreeProjectVM);
        }

        /// <inheritdoc />
        protected override void Dispose(bool isDisposing)
        {
            // The guard means handlers are detached and children disposed only once. base.Dispose
            // is still called on every invocation.
            if (!this.IsDisposed)
            {
                this.project.Children.CollectionChanged -= ProjectChildren_CollectionChanged;
                ((INotifyCollectionChanged)this.project.AllProjectDataManagers.AssetManager.Resources).CollectionChanged -= Resources_CollectionChanged;
                foreach (var item in Folders)
                    item.Dispose();
            }
            base.Dispose(isDisposing);
        }

        /// <inheritdoc/>
        public override DragDropEffects AcceptsDrop(IDataObject data)
        {
            // A list of ResourceEntry objects dragged from the explorer itself is offered as both
            // Copy and Move, and the drag source chooses between them.
            if (data.GetDataPresent(typeof(List<ResourceEntry>)))
            {
                return DragDropEffects.Copy | DragDropEffects.Move;
            }

            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                var fileList = data.GetData(DataFormats.FileDrop) as string[];
                if (fileList != null)
                {
                    // External drops are accepted as Link if at least one dropped path is not a
                    // directory. A drop made up only of directories is refused.
                    if (fileList.Any(x => !File.GetAttributes(x).HasFlag(FileAttributes.Directory)))
                        return DragDropEffects.Link;
                }
            }

            return DragDropEffects.None;
        }

        /// <inheritdoc/>
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
            if (data.GetDataPresent(typeof(List<ResourceEntry>)))
            {
                //Move or Copy the Resource
                if (data.GetData(typeof(List<ResourceEntry>)) is List<ResourceEntry> list)
                {
                    // The try encloses the whole loop, so an IOException stops processing the
                    // remaining entries. Entries handled before the failure stay copied or moved,
                    // and the error is shown once.
                    try
                    {
                        foreach (var r in list)
                        {
                            // Copy is checked first, so an effect that holds both Copy and Move
                            // flags copies the entries. Move is taken only when the effect is
                            // exactly Move.
                            if (effect.HasFlag(DragDropEffects.Copy))
                            {
                                this.project.CopyResource(r, null, Lang.UTIL_GENERAL_COLLISION_FORMAT, this.project.AllProjectDataManagers.UsersManager.CurrentUser);
                            }
                            else if (effect == DragDropEffects.Move)
                            {
                                this.project.MoveResourceEntry(r, null, Lang.UTIL_GENERAL_COLLISION_FORMAT, true);
                            }
                        }
                    }
                    catch (IOException e)
                    {
                        this.ServiceProvider.GetService<IMessageService>().ShowMessage(
                            string.Format(Lang.CM_PROJEXPL_MOVEFAILED, e.Message), Lang.CM_PROJEXPL_MOVEFAILED_TITLE, MessageType.Error);
                    }
                }
            }
            else if (data.GetDataPresent(DataFormats.FileDrop))
            {
                var fileList = data.GetData(DataFormats.FileDrop) as string[];
                if (fileList != null)
                {
                    // Directories are filtered out again here because AcceptsDrop accepts a mixed
                    // drop as soon as one entry is a file.
                    var files = fileList.Where(x => !File.GetAttributes(x).HasFlag(FileAttributes.Directory)).ToArray();
                    // Only a Link drop is processed. Any other effect for external files does
                    // nothing.
                    if (effect == DragDropEffects.Link)
                    {
                        foreach (var file in files)
                        {
                            // Each file is linked relative to the project's unpack folder, which
                            // Directory returns for this node.
                            Interactions.TryDropLinkedResourceAndPath(this.ServiceProvider, this.Project, this.Directory, file, false);
                        }
                    }
                }
            }
        }
    }
}
