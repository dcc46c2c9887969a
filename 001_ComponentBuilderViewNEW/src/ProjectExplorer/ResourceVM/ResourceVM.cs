using ComponentBuilder.ViewNEW.Components;
using SIMULTAN;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM
{
    /// <summary>
    /// ViewModel of an entry in the project tree
    /// </summary>
    public abstract class BaseResourceVM : ServiceProviderVM
    {
        #region PROPERTIES

        /// <summary>
        /// Set while the folder rename error message is shown, so that a name write arriving during
        /// that message is ignored instead of showing the message again.
        /// </summary>
        protected bool prevent_name_setter;

        /// <summary>
        /// ViewModel associated with the ProjectTree control
        /// </summary>
        public ProjectExplorerVM ProjectExplorerVM { get; private set; }

        /// <summary>
        /// Data Model
        /// </summary>
        public abstract ResourceEntry Resource { get; protected set; }

        /// <summary>
        /// Project the resource belongs to
        /// </summary>
        public HierarchicalProject Project { get; private set; }

        /// <summary>
        /// Name of the resource
        /// </summary>
        public abstract string Name { get; set; }

        /// <summary>
        /// Tooltip, displayed when the user hovers over the resource
        /// </summary>
        public string ToolTip { get; set; }
        
        /// <summary>
        /// True if the resource still exists in the project file explorer on the disk
        /// </summary>
        public abstract bool Exists { get;}

        /// <summary>
        /// Icon that will be shown next to the name in the GUI
        /// </summary>
        public ImageSource Icon
        {
            get => icon;
            protected set
            {
                // The image is frozen so it can be used from a thread other than the one that
                // created it; an unfreezable image source throws here.
                value.Freeze();
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => this.icon = value);
                NotifyPropertyChanged(nameof(Icon));
            }
        }
        private ImageSource icon;

        /// <summary>
        /// True if the resource is linked to an external resoruce, i.e. it is not stored in the project file
        /// </summary>
        public abstract bool IsLinked { get; }

        /// <summary>
        /// True if the resource is stored in the project file
        /// </summary>
        public abstract bool IsContainedFile { get; }

        /// <summary>
        /// True the resource can be accessed by all users of the project
        /// </summary>
        public abstract bool IsPublic { get; }

        /// <summary>
        /// True if the underlying resource entry is read-only (i.e. the current user does not have write permission)
        /// </summary>
        public abstract bool IsReadOnly { get; }

        /// <summary>
        /// True if the resource is a file, i.e. not a folder
        /// </summary>
        public virtual bool IsFile { get => true; }


        /// <summary>
        /// True if the resource is currently selected, i.e. its visible in the GUI as selected
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                this.isSelected = value;
                this.NotifyPropertyChanged("IsSelected");
            }
        }
        private bool isSelected = false;

        /// <summary>
        /// True is the resource is being edited, i.e. the user want's to change the name in the GUI
        /// </summary>
        public bool IsEditing
        {
            get => isEditing;
            set
            {
                this.isEditing = value; 
                this.NotifyPropertyChanged("IsEditing");
            }
        }
        private bool isEditing = false;

        /// <summary>
        /// True if the resource is matching the filter, so it can be displayed in the GUI
        /// </summary>
        public bool IsMatch
        {
            get => isMatch;
            set
            {
                this.isMatch = value;
                this.NotifyPropertyChanged("IsMatch");
            }
        }
        private bool isMatch = true;

        /// <summary>
        /// Regex defining the highlight operation when displaying this resource in the GUI, i.e. the regex for highlighting text
        /// </summary>
        public Regex HighlightRegex
        {
            get => highlightRegex;
            set
            {
                this.highlightRegex = value;
                this.NotifyPropertyChanged(nameof(HighlightRegex));
            }
        }
        private Regex highlightRegex = null;

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="BaseResourceVM"/>
        /// </summary>
        /// <param name="projectexplorerVM">The associated <see cref="ProjectExplorerVM"/></param>
        /// <param name="project">The project the resource belongs to</param>
        /// <param name="serviceProvider">The service provider</param>
        /// <param name="loadIcon">If true, the icon will be loaded</param>
        public BaseResourceVM(ProjectExplorerVM projectexplorerVM, HierarchicalProject project, IServicesProvider serviceProvider,
            bool loadIcon = true) : base(serviceProvider)
        {
            this.Project = project;
            this.ProjectExplorerVM = projectexplorerVM;

            this.RenameCommand = new LCommand(x => this.OnRenameCommand(), x => this.OnRenameCommand_CanExecute());
            this.OpenCommand = new LCommand(x => this.OnOpenCommandHandler(), x => this.OnOpenCommand_CanExecute());
            this.CopyToClipboardCommand = new LCommand(x => this.OnCopyToClipboardCommand(), x => this.OnCopyToClipboardCommand_CanExecute());
            this.ReplaceCommand = new LCommand(x => this.OnReplaceCommand(), x => this.OnReplaceCommand_CanExecute());
            this.MakeLinkedCommand = new LCommand(x => this.OnMakeLinkedCommand(), x => this.OnMakeLinkedCommand_CanExecute());
            this.MakeContainedCommand = new LCommand(x => this.OnMakeContainedCommand(), x => this.OnMakeContainedCommand_CanExecute());
        }

        #region COMMANDS

        /// <summary>
        /// Command for opening the resource
        /// </summary>
        public ICommand OpenCommand { get; private set; }

        /// <summary>
        /// Command for removing the resource
        /// </summary>
        public ICommand RemoveCommand { get => ProjectExplorerVM.RemoveCommand; }

        /// <summary>
        /// Command for renaming the resource
        /// </summary>
        public ICommand RenameCommand { get; private set; }

        /// <summary>
        /// Command for copying the file to the clipboard so that it can be pasted into other programs, e.g File Explorer
        /// </summary>
        public ICommand CopyToClipboardCommand { get; private set; }

        /// <summary>
        /// Command for replacing the reference to the resource and the underlying file
        /// </summary>
        public ICommand ReplaceCommand { get; private set; }

        /// <summary>
        /// Command for making the resource a linked resource
        /// </summary>
        public ICommand MakeLinkedCommand { get; private set; }

        /// <summary>
        /// Command for making the resource a contained resource
        /// </summary>
        public ICommand MakeContainedCommand { get; private set; }

        private void OnRenameCommand()
        {
            this.IsEditing = true;
        }
        private bool OnRenameCommand_CanExecute()
        {
            // Renaming needs exactly one selected, writable entry, and is never offered for linked
            // resources.
            return this.ProjectExplorerVM.SelectedResourceVMs.Count == 1
               && this.ProjectExplorerVM.SelectedResourceVMs.All(x => !x.IsReadOnly)
               && !this.IsLinked;
        }

        private void OnCopyToClipboardCommand()
        {
            // Only contained files and folders go to the clipboard; linked entries in the
            // selection are skipped even though they enable the command.
            var resources = this.ProjectExplorerVM.SelectedResourceVMs.Select(x => x.Resource)
                .Where(x => x is ContainedResourceFileEntry || x is ResourceDirectoryEntry)
                .Select(x => x.CurrentFullPath);

            var list = new System.Collections.Specialized.StringCollection();
            list.AddRange(resources.ToArray());
            if (list.Count == 0)
                return;

            System.Windows.Clipboard.SetFileDropList(list);
        }
        private bool OnCopyToClipboardCommand_CanExecute()
        {
            // Every selected entry must exist on disk, otherwise the file drop list could hold
            // paths that cannot be pasted.
            return this.ProjectExplorerVM.SelectedResourceVMs.Count > 0
                && this.ProjectExplorerVM.SelectedResourceVMs.All(x => x.Exists);
        }

        private void OnReplaceCommand()
        {
            // The cast yields null for non-linked entries; the can-execute check only allows this
            // for a single linked resource.
            Interactions.TryReplaceLinkedResourceAndPath(this.Resource as LinkedResourceFileEntry, this.ServiceProvider, this.Project,
                _allow_duplicates: false);
        }
        private bool OnReplaceCommand_CanExecute()
        {
            return this.ProjectExplorerVM.SelectedResourceVMs.Count == 1
               && this.Resource is LinkedResourceFileEntry
               && !this.IsReadOnly;
        }

        private void OnMakeLinkedCommand()
        {
            // The cast relies on the can-execute check requiring a contained resource.
            Interactions.TryMakeLinked(this.ServiceProvider, this.Project, this.Resource as ContainedResourceFileEntry);
        }

        private bool OnMakeLinkedCommand_CanExecute()
        {
            return this.ProjectExplorerVM.SelectedResourceVMs.Count == 1
               && this.Resource is ContainedResourceFileEntry
               && this.Resource.Exists
               && !this.IsReadOnly;
        }

        private void OnMakeContainedCommand()
        {
            // allowDelete is false, so the linked source file is kept when it becomes contained.
            Interactions.TryMakeContained(this.ServiceProvider, this.Project, this.Resource as LinkedResourceFileEntry, _allow_duplicates: false);
        }

        private bool OnMakeContainedCommand_CanExecute()
        {
            return this.ProjectExplorerVM.SelectedResourceVMs.Count == 1
               && this.Resource is LinkedResourceFileEntry
               && this.Resource.Exists
               && !this.IsReadOnly;
        }

        internal virtual (bool, bool) OnRemoveCommand()
        {
            // Returns the two results of the project deletion unchanged for the caller to
            // evaluate.
            return this.Project.DeleteResource(this.Resource);
        }

        protected virtual void OnOpenCommand()
        { }
        protected virtual bool OnOpenCommand_CanExecute() => false;

        #endregion

        #region DRAG & DROP

        /// <summary>
        /// An event that gets fired if the file extension of the associated resource changes
        /// </summary>
        public event EventHandler ExtensionChanged;
        protected void NotifyExtensionChanged()
            => ExtensionChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// True if the contained data can be dropped on this resources, i.e. it supports Drag and Drop
        /// </summary>
        /// <param name="data">The data to drop</param>
        /// <returns>(i) the DragAndDrop <see cref="DragDropEffects">effect</see>, (ii) true of the data can be dropped</returns>
        public virtual (DragDropEffects, bool) AcceptsDrop(System.Windows.IDataObject data)
        { return (DragDropEffects.None, false); }

        /// <summary>
        /// Performs the drop operation of the supplied data to this resource
        /// </summary>
        /// <param name="data">The data to drop</param>
        /// <param name="effect">The actual effect, i.e. copy, link, ...</param>
        public virtual void Drop(System.Windows.IDataObject data, DragDropEffects effect) { }

        #endregion

        /// <summary>
        /// Replaces the filter applied to the VM
        /// </summary>
        /// <param name="filter">The new filter strategy</param>
        public void Filter(IResourceFilter filter)
        {
            // A null filter resets the entry to visible with no highlight.
            if (filter == null)
            {
                this.HighlightRegex = null;
                this.IsMatch = true;
            }
            else
            {
                var res = filter.FilterResource(this);
                this.HighlightRegex = res.Item2;
                this.IsMatch = res.Item1;
            }

            // Reassigns the current value, so it only raises the HighlightRegex change
            // notification a second time.
            this.HighlightRegex = highlightRegex;
        }

        /// <summary>
        /// Tries to create the Open Command. This contains to preconditions that have to be checked before the command is issued
        /// </summary>
        private void OnOpenCommandHandler()
        {
            // The precondition is checked again here because the command can be invoked without
            // its can-execute being queried first.
            if (this.OnOpenCommand_CanExecute())
            {
                // Writes the field directly, so no IsEditing change notification is raised when
                // opening.
                this.isEditing = false;
                this.OnOpenCommand();
            }
        }
    }

    /// <summary>
    /// View model for resources that are not linked, contained folders which are handled by <see cref="FolderResourceVM"/>
    /// </summary>
    public class DefaultResourceVM : ResourceVM
    {
        /// <summary>
        /// Creates a new instance of <see cref="DefaultResourceVM"/>
        /// </summary>
        /// <param name="resource">The underlying resource</param>
        /// <param name="projectexplorerVM">The associated ProjectExplorerVM</param>
        /// <param name="project">The project this resource belongs to</param>
        /// <param name="serviceProvider">The serivce provider</param>
        public DefaultResourceVM(ResourceEntry resource, ProjectExplorerVM projectexplorerVM, HierarchicalProject project, IServicesProvider serviceProvider) :
            base(resource, projectexplorerVM, project, serviceProvider, true)
        { }

        protected override void OnOpenCommand()
        {
            if (this.OnOpenCommand_CanExecute())
            {
                Open(this.Resource, this.ServiceProvider);
            }
        }

        protected override bool OnOpenCommand_CanExecute()
        {
            return this.Resource.Exists;
        }

        /// <summary>
        /// Opens the associated file with the correct program
        /// </summary>
        /// <param name="resource">The resource to open</param>
        /// <param name="serviceProvider">The serivce provider</param>
        public static void Open(ResourceEntry resource, IServicesProvider serviceProvider)
        {
            try
            {
                // The exception is only reported when the external process service itself throws;
                // with no service registered, nothing happens.
                serviceProvider.GetService<IStartExternalProcessService>()?.Open(resource.CurrentFullPath, true);
            }
            catch (Exception ex)
            {
                serviceProvider.GetService<IMessageService>()?.ShowMessage(
                    String.Format(SIMULTAN.Lang.CM_FAILED_TO_OPEN_RESOURCE, ex.Message),
                    SIMULTAN.Lang.CM_FAILED_TO_OPEN_RESOURCE_TITLE,
                    MessageType.Error);
            }
        }
    }

    /// <summary>
    /// View model for <see cref="ResourceDirectoryEntry">folders</see>
    /// </summary>
    public class FolderResourceVM : ResourceVM
    {
        /// <inheritdoc />
        public override bool IsFile { get => false; }

        /// <inheritdoc />
        public override string Name
        {
            get => this.Resource.Name;
            set
            {
                // While the error message is showing, name writes are dropped.
                if (!this.prevent_name_setter)
                {
                    var res = this.Project.CanRenameResourceEntry(this.Resource, value, SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT);
                    if (!res.Item1)
                    {
                        prevent_name_setter = true;
                        this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(SIMULTAN.Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_RENAME_INVALID,
                            MessageBoxButton.OK, MessageBoxResult.OK,
                            SIMULTAN.Lang.CM_ERROR, MessageType.Error);
                        prevent_name_setter = false;
                        return;
                    }
                    else
                    {
                        // Renames to the name returned by the check, which can differ from the
                        // typed value.
                        this.Project.RenameResourceEntry(this.Resource, res.Item2, SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT);
                        // No Owner change popup necessary here as the VM is a contained folder
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="FolderResourceVM"/>
        /// </summary>
        /// <param name="resource">The associated resource</param>
        /// <param name="projectexplorerVM">The<see cref="ProjectExplorerVM"/> the resources belongs to</param>
        /// <param name="project">The project the resource belongs to</param>
        /// <param name="serviceProvider">The service provider</param>
        public FolderResourceVM(ResourceDirectoryEntry resource, ProjectExplorerVM projectexplorerVM, HierarchicalProject project, IServicesProvider serviceProvider) :
            base(resource, projectexplorerVM, project, serviceProvider, loadIcon: false)
        {
            // Folders set a fixed icon because the base constructor is told not to load one.
            this.Icon = LocalizationProvider.Instance.ResourceToImageSource("folder_closed_48");
        }

        protected override void OnOpenCommand()
        {
            // Opening a folder navigates the explorer into it instead of starting an external
            // program.
            this.ProjectExplorerVM.SelectTree((ResourceDirectoryEntry)this.Resource, focus: false);
        }

        protected override bool OnOpenCommand_CanExecute()
        {
            return this.Resource.Exists;
        }

        /// <inheritdoc />
        public override (DragDropEffects, bool) AcceptsDrop(System.Windows.IDataObject data)
        {
            if (data.GetDataPresent(typeof(List<ResourceEntry>)))
            {
                var res_list = (List<ResourceEntry>)data.GetData(typeof(List<ResourceEntry>));
                if (this.Resource is ResourceDirectoryEntry resource)
                {
                    // The folder itself is part of the dragged data
                    if (res_list.Any(x => x == this.Resource))
                        return (DragDropEffects.Copy, true);

                    return (DragDropEffects.Copy | DragDropEffects.Move, true);
                }

                return (DragDropEffects.None, false);
            }
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                var dropped_files = data.GetData(DataFormats.FileDrop) as string[];
                if (dropped_files != null)
                {
                    // Only return link if the data contains something else than folders
                    bool containsNonFolder = dropped_files.Any(x => !System.IO.File.GetAttributes(x).HasFlag(System.IO.FileAttributes.Directory));
                    if (containsNonFolder)
                        return (DragDropEffects.Link, true);
                }
            }

            // Unsupported data still reports true, with no effect.
            return (DragDropEffects.None, true);
        }

        /// <inheritdoc />
        public override void Drop(System.Windows.IDataObject data, DragDropEffects effect)
        {
            if (!(this.Resource is ResourceDirectoryEntry directory))
                throw new Exception("Cannot move, copy or link a resource to a resource that is not a folder.");

            if (data.GetDataPresent(typeof(List<ResourceEntry>)))
            {
                if (data.GetData(typeof(List<ResourceEntry>)) is List<ResourceEntry> res_list)
                {
                    // A move that includes the target folder is abandoned for the whole list, not
                    // just for that entry.
                    if (res_list.Any(x => x == this.Resource) && effect == DragDropEffects.Move)
                        return;

                    try
                    {
                        foreach (var resource in res_list)
                        {
                            // Copy wins whenever its flag is set, so a combined Copy | Move effect
                            // copies.
                            if (effect.HasFlag(DragDropEffects.Copy))
                            {
                                this.Project.CopyResource(resource, directory,
                                    SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT,
                                    this.Project.AllProjectDataManagers.UsersManager.CurrentUser);
                            }
                            else if (effect == DragDropEffects.Move)
                            {
                                this.Project.MoveResourceEntry(resource, directory,
                                    SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT,
                                    doFileOperation: true);
                            }
                        }
                    }
                    catch (IOException ex)
                    {
                        // An I/O failure stops the loop, leaving entries processed before it
                        // already copied or moved.
                        this.ServiceProvider.GetService<IMessageService>().ShowMessage(
                            String.Format(SIMULTAN.Lang.CM_PROJEXPL_MOVEFAILED, ex.Message),
                             SIMULTAN.Lang.CM_PROJEXPL_MOVEFAILED_TITLE, MessageType.Error);
                        return;
                    }
                }
            }
            else if (data.GetDataPresent(DataFormats.FileDrop)
                && data.GetData(DataFormats.FileDrop) is string[] dropped_files)
            {
                string[] dropped_non_folders = dropped_files
                    .Where(x => !System.IO.File.GetAttributes(x).HasFlag(System.IO.FileAttributes.Directory))
                    .ToArray();

                // Only linking is handled for files from outside; folders are filtered out and
                // other effects do nothing.
                if (effect == DragDropEffects.Link)
                {
                    foreach (var file in dropped_non_folders)
                        Interactions.TryDropLinkedResourceAndPath(this.ServiceProvider, this.Project,
                            new DirectoryInfo(this.Resource.CurrentFullPath), file, false);
                }
            }
        }
    }
}
