using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SIMULTAN;
using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Users;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Helpers;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using SIMULTAN.Utils.Files;
using System.Windows.Controls.Primitives;
using SIMULTAN.UI;
using SIMULTAN.UI.Debugging;
using ComponentBuilder.ViewNEW.ProjectExplorer.FileCommands;
using ComponentBuilder.ViewNEW.Components;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM
{
    public class ProjectTreeFolderVM : BaseProjectTreeVM
    {
        /// <summary>
        /// Gets the underlying <see cref="ResourceDirectoryEntry"/>
        /// </summary>
        public ResourceDirectoryEntry Resource { get { return this.directory; } }

        private ResourceDirectoryEntry directory;
        private readonly HierarchicalProject project;

        /// <summary>
        /// Set while the error dialog is showing so that a Name write during that time, for example
        /// from the edit box losing focus, does nothing.
        /// </summary>
        bool prevent_name_setter = false;
        /// <inheritdoc/>
        public override string Name
        {
            get
            {
                return this.directory.Name;
            }
            set
            {
                if (!prevent_name_setter)
                {
                    string currentExtension = System.IO.Path.GetExtension(this.directory.Name);
                    string newExtension = System.IO.Path.GetExtension(value);

                    bool renameAllowed = true;
                    // Extensions are compared ignoring case, so "a.TXT" to "a.txt" does not ask; a
                    // folder name without an extension compared with a new name without one also
                    // counts as unchanged.
                    if (!String.Equals(currentExtension, newExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var result = this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(
                            Lang.CM_PROJECTEXPLORER_EXTENSION_CHANGE_CONFIRM, MessageBoxButton.YesNo, MessageBoxResult.Yes, Lang.CM_WARNING, MessageType.Warning);
                        // If no message service is registered, the result is null and the rename
                        // is refused.
                        renameAllowed = result.HasValue && result.Value == MessageBoxResult.Yes;
                    }

                    if (renameAllowed)
                    {
                        // Only the flag from the result is used here; the collision format is
                        // passed for the check, and the final argument is false.
                        bool renameSuccessful = this.Project.CanRenameResourceEntry(this.Resource, value, Lang.UTIL_GENERAL_COLLISION_FORMAT, false).Item1;
                        if (!renameSuccessful)
                        {
                            this.prevent_name_setter = true;
                            this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(
                            Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_RENAME_INVALID, MessageBoxButton.OK, MessageBoxResult.OK, Lang.CM_ERROR, MessageType.Error);
                            // Reset so later edits are handled again once the dialog closes.
                            this.prevent_name_setter = false;
                            return;
                        }
                        // Nothing is stored locally, because Name reads through to the directory;
                        // the UI updates through Directory_PropertyChanged.
                        this.Project.RenameResourceEntry(this.Resource, value, Lang.UTIL_GENERAL_COLLISION_FORMAT);
                    }
                }
            }
        }

        /// <summary>Command to remove this folder </summary>
        public ICommand RemoveFolderCommand { get { return this.ControlVM.RemoveFolderCommand; } }

        /// <inheritdoc/>
        public override bool IsReadOnly
        {
            get
            {
                //The user should never be null, but just in case
                if (project.AllProjectDataManagers.UsersManager == null)
                    return true;
                // With no users manager or no current user, the folder is treated as read-only.
                if (project.AllProjectDataManagers.UsersManager.CurrentUser == null)
                    return true;

                // Writable only when the current user's role equals the role with writing access,
                // or is Administrator.
                return !((directory.UserWithWritingAccess == project.AllProjectDataManagers.UsersManager.CurrentUser.Role) ||
                    (UserRole.Administrator == project.AllProjectDataManagers.UsersManager.CurrentUser.Role));
            }
        }

        /// <inheritdoc />
        public override DragDropEffects AcceptsDrop(IDataObject data)
        {
            // Resources dragged inside the tree may be moved or copied; the drop effect decides
            // which.
            if (data.GetDataPresent(typeof(List<ResourceEntry>)))
                return DragDropEffects.Move | DragDropEffects.Copy;
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedData = data.GetData(DataFormats.FileDrop) as string[];
                if (droppedData != null)
                {
                    // A file drop is accepted as Link if at least one path is not a directory.
                    // GetAttributes throws if a path no longer exists.
                    if (droppedData.Any(x => !File.GetAttributes(x).HasFlag(FileAttributes.Directory)))
                    { return DragDropEffects.Link; }
                }
            }

            return DragDropEffects.None;
        }

        /// <inheritdoc />
        public override void Drop(System.Windows.IDataObject data, DragDropEffects effect)
        {
            // Actual resources
            if (data.GetDataPresent(typeof(List<ResourceEntry>)))
            {
                List<ResourceEntry> entries = data.GetData(typeof(List<ResourceEntry>)) as List<ResourceEntry>;
                if (entries != null)
                {
                    // The first IOException stops the loop, so entries before it stay copied or
                    // moved and the rest are skipped, with one message shown.
                    try
                    {
                        foreach (var entry in entries)
                        {
                            // Copy is tested first, so a combined Copy|Move effect copies. Move is
                            // only taken when it is exactly Move.
                            if (effect.HasFlag(DragDropEffects.Copy))
                            {
                                this.project.CopyResource(entry, this.Resource, Lang.UTIL_GENERAL_COLLISION_FORMAT,
                                    this.project.AllProjectDataManagers.UsersManager.CurrentUser);
                            }
                            else if (effect == DragDropEffects.Move)
                            {
                                this.project.MoveResourceEntry(entry, this.Resource, Lang.UTIL_GENERAL_COLLISION_FORMAT);
                            }
                        }
                    }
                    catch (IOException ex)
                    {
                        this.ServiceProvider.GetService<IMessageService>().ShowMessage(
                        String.Format(SIMULTAN.Lang.CM_PROJEXPL_MOVEFAILED, ex.Message),
                        SIMULTAN.Lang.CM_PROJEXPL_MOVEFAILED_TITLE, MessageType.Error);
                    }
                }
            }
            else if (data.GetDataPresent(DataFormats.FileDrop))
            {

                string[] droppedData = data.GetData(DataFormats.FileDrop) as string[];
                if (droppedData != null)
                {
                    // Directories are dropped silently; only plain files are linked.
                    string[] draggedFileNames =
                        droppedData.Where(x => !File.GetAttributes(x).HasFlag(FileAttributes.Directory)).ToArray();

                    if (effect == DragDropEffects.Link)
                    {
                        foreach (string fileName in draggedFileNames)
                        {
                            Interactions.TryDropLinkedResourceAndPath(this.ServiceProvider, this.Project, this.Directory, fileName);
                        }
                    }
                }
            }
        }

        /// <inheritdoc/>
        public ICommand EditCommand { get; private set; }

        /// <inheritdoc/>
        public override bool IsPublic
        {
            get
            {
                return this.Resource.Visibility == SimComponentVisibility.AlwaysVisible;
            }
        }

        /// <summary>
        /// Maps a property changing on the resource to the view-model properties that depend on it,
        /// so the UI refreshes through this wrapper.
        /// </summary>
        static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(ResourceEntry.Name) , new List<string>() { nameof(BaseProjectTreeVM.Name) } },
            { nameof(ResourceEntry.UserWithWritingAccess) , new List<string>() { nameof(BaseProjectTreeVM.IsReadOnly) } },
            { nameof(ResourceEntry.Visibility) , new List<string>() { nameof(BaseProjectTreeVM.IsPublic) } },
        };

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="directory">The resource directory entry</param>
        /// <param name="project">The project</param>
        /// <param name="controlVM">The <see cref="ProjectExplorerVM"/> owning this instance</param>
        /// <param name="parent">The parent view model</param>
        /// <param name="serviceProvider">The service provider of the currently opened project</param>
        public ProjectTreeFolderVM(ResourceDirectoryEntry directory, HierarchicalProject project, ProjectExplorerVM controlVM,
            BaseProjectTreeVM parent, IServicesProvider serviceProvider) :
            base(controlVM, parent, serviceProvider)
        {
            this.directory = directory;
            this.project = project;

            // Builds child items recursively for the whole subtree at construction; non-folder
            // resources get no tree item.
            foreach (ResourceEntry entry in this.directory.Children.Where(x => x is ResourceDirectoryEntry))
            {
                this.Folders.Add(new ProjectTreeFolderVM((ResourceDirectoryEntry)entry, project, controlVM, this, ServiceProvider));
            }

            // Only direct children are checked, so a missing item deeper down warns only on its
            // own parent folder.
            bool missingChildren = this.directory.Children.Any(x => !x.Exists);

            if (missingChildren)
            {
                WarningText = Lang.CM_PROJECTEXPLORER_MISSING_CHILD;
            }
            HasWarnings = missingChildren;

            if (DebuggingManager.Instance.ShowDebugInfo)
            {
                // Appended even when there is no warning; with no earlier text it starts from
                // null, and the text then begins with a line break.
                WarningText += $"\n[ID = {Resource.Key}]";
            }

            // Keeps Folders in step with the directory. Dispose unsubscribes this handler, but not
            // PropertyChanged.
            directory.Children.CollectionChanged += Children_CollectionChanged;

            this.directory.PropertyChanged += Directory_PropertyChanged;

            EditCommand = new LCommand(x => OnEditCommand(), x => OnEditCommand_CanExecute());
        }

        private void Directory_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.TryGetValue(e.PropertyName, out List<string> properties))
            {
                properties.ForEach(x => NotifyPropertyChanged(x));
            }

            if (e.PropertyName == nameof(ResourceEntry.Name))
            {
                // ParentVM is assumed non-null for folders, since renaming a folder must re-sort
                // its siblings in the parent's view.
                ParentVM.SortingChanged();
            }
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (object item in e.NewItems)
                        {
                            if (item is ResourceDirectoryEntry dir)
                            {
                                Folders.Add(new ProjectTreeFolderVM(dir, project, ControlVM, this, ServiceProvider));
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var item in e.OldItems)
                        {
                            // Only the first matching item is removed and then disposed so that it
                            // unsubscribes from its directory.
                            if (item is ResourceDirectoryEntry dir && Folders.RemoveFirst(x => x is ProjectTreeFolderVM && ((ProjectTreeFolderVM)x).Resource == dir, out BaseProjectTreeVM removed))
                            {
                                removed.Dispose();
                            }
                        }
                    }
                    break;
                default:
                    // Replace, Move and Reset on the children collection are not handled and
                    // throw.
                    throw new NotImplementedException("Operation not implemented. Call 911 or JD");
            }

        }

        /// <inheritdoc/>
        public override IEnumerable<ResourceEntry> Resources => this.directory.Children;

        /// <inheritdoc/>
        public override HierarchicalProject Project => this.project;

        /// <inheritdoc/>
        public override DirectoryInfo Directory => new DirectoryInfo(this.Resource.CurrentFullPath);

        /// <inheritdoc/>
        public override bool IsResourceContainer => true;

        #region Dispose

        /// <summary>
        /// Dispose all resources bound to the current object
        /// </summary>
        /// <param name="isDisposing"></param>
        protected override void Dispose(bool isDisposing)
        {
            // The guard stops child items from being disposed twice.
            if (!this.IsDisposed)
            {
                this.directory.Children.CollectionChanged -= this.Children_CollectionChanged;

                foreach (BaseProjectTreeVM folder in this.Folders)
                {
                    folder.Dispose();
                }
            }
            base.Dispose(isDisposing);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Called when the <see cref="EditCommand"/> is executed
        /// </summary>
        private void OnEditCommand()
        {
            if (this.OnEditCommand_CanExecute())
            {
                this.IsEditing = true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="EditCommand"/> can be executed
        /// </summary>
        /// <returns></returns>
        private bool OnEditCommand_CanExecute()
        {
            // Editing is blocked when the folder is read-only.
            return !this.IsReadOnly;
        }

        #endregion
    }
}
