/*
 * Shows the asset manager's resource directory paths as selectable items and lets the user add or
 * remove them. The dialog VM copies PathsToResourceFiles into Directories once in its constructor.
 * Between Attach and Detach it follows that collection's Add and Remove notifications. The add and
 * remove commands change only the model list and rely on those notifications to update
 * Directories. A live-sorted view orders the items by Path, and ResourceDirectoryVM wraps one path
 * together with its selection flag.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SIMULTAN.Utils.Files;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceDirectoriesDialog
{
    /// <summary>
    /// ViewModel for the resource directories dialog
    /// </summary>
    public class ResourceDirectoriesDialogVM : ServiceProviderVM
    {
        #region Fields

        /// <summary>
        /// Owns the model list of directory paths; every change made by the commands goes through
        /// this list rather than through Directories.
        /// </summary>
        AssetManager assetManager;
        LCommand removeFolderCommand;
        #endregion

        #region Properties

        /// <summary>
        /// The resource directories
        /// </summary>
        public ObservableCollection<ResourceDirectoryVM> Directories { get; }

        /// <summary>
        /// Directories View
        /// </summary>
        public ICollectionView DirectoriesView { get; }

        /// <summary>
        /// Command: Add a new folder
        /// </summary>
        public ICommand AddFolderCommand { get; }

        /// <summary>
        /// Command: Remove the selected folders
        /// </summary>
        public ICommand RemoveFolderCommand => removeFolderCommand;

        /// <summary>
        /// Raised whenever this dialog should request the focus
        /// </summary>
        public event EventHandler<EventArgs> RequestFocus;

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new instance of <see cref="ResourceDirectoriesDialogVM"/>
        /// </summary>
        /// <param name="assetManager">The respective asset manager</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        public ResourceDirectoriesDialogVM(AssetManager assetManager, IServicesProvider serviceProvider)
            : base(serviceProvider)
        {
            this.assetManager = assetManager;

            this.Directories = new ObservableCollection<ResourceDirectoryVM>(assetManager.PathsToResourceFiles.Select(x =>
                new ResourceDirectoryVM(x)));
            var view = CollectionViewSource.GetDefaultView(this.Directories) as ListCollectionView;
            // Live sorting on Path keeps the view ordered when items are added through the change
            // handler, not only at construction.
            view.IsLiveSorting = true;
            view.LiveSortingProperties.Add(nameof(ResourceDirectoryVM.Path));
            view.SortDescriptions.Add(new SortDescription(nameof(ResourceDirectoryVM.Path), ListSortDirection.Ascending));
            this.DirectoriesView = view;

            this.AddFolderCommand = new LCommand(x =>
            {
                OnAddFolderCommand();
            });

            this.removeFolderCommand = new LCommand(x =>
            {
                OnRemoveFolderCommand();
            }, x => OnRemoveFolderCommand_CanExecute());
        }

        /// <summary>
        /// Keeps Directories in step with the model list while attached, matching items by Key,
        /// which is the exact path string stored in the model.
        /// </summary>
        private void PathsToResourceFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        this.Directories.Add(new ResourceDirectoryVM((string)item));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        // Matching is exact string equality on Key, so all entries with that
                        // string are removed, but a differently cased or formatted path is not.
                        this.Directories.RemoveWhere(x => x.Key == (string)item);
                    }
                    break;
                // Any other action, such as Replace, Move or Reset, throws here, so the model list
                // may only be changed by single adds and removes while the dialog is attached.
                default:
                    throw new NotSupportedException("This type of operation is not supported. Call JD");
            }
        }

        /// <summary>
        /// Remove is enabled only while at least one directory is selected; SelectionChanged
        /// re-queries this.
        /// </summary>
        private bool OnRemoveFolderCommand_CanExecute()
        {
            return this.Directories.Any(x => x.IsSelected);
        }

        private void OnRemoveFolderCommand()
        {
            // The selection is copied to a list first because each model removal synchronously
            // removes the item from Directories through the change handler, which would otherwise
            // alter the collection being enumerated.
            foreach (var selectedItem in this.Directories.Where(x => x.IsSelected).ToList())
            {
                this.assetManager.PathsToResourceFiles.Remove(selectedItem.Key);
            }
        }

        private void OnAddFolderCommand()
        {
            var selectFolderService = ServiceProvider.GetService<ISelectFolderService>();
            var folder = selectFolderService.SelectFolder(SIMULTAN.Lang.CM_ASSETDIR_SELECTFOLDER_TITLE);

            // A null result or a folder that no longer exists on disk is ignored, and then no
            // focus request is raised either.
            if (folder != null && folder.Exists)
            {
                try
                {
                    // FullName is the key added to the model, so the new item's Key and Path are
                    // the same string.
                    this.assetManager.PathsToResourceFiles.Add(folder.FullName);

                    // This lookup finds the new item only because the CollectionChanged handler
                    // already added it during the Add call, which needs Attach to have been
                    // called.
                    var srvinstance = this.Directories.FirstOrDefault(x => x.Key == folder.FullName);
                    if (srvinstance != null)
                    {
                        // All other items are deselected so that only the newly added folder is
                        // selected.
                        this.Directories.ForEach(x => x.IsSelected = false);
                        srvinstance.IsSelected = true;
                    }
                }
                catch (InvalidPathException)
                {
                    // A rejected path only shows a warning; if no message service is registered,
                    // nothing is shown.
                    this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(
                        string.Format(SIMULTAN.Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, SIMULTAN.Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_FOLDER_ERR),
                        MessageBoxButton.OK, MessageBoxResult.OK, SIMULTAN.Lang.CM_WARNING, icon: MessageType.Warning);
                }

                // Raised after both success and a rejected path, so the list regains keyboard
                // focus after the folder picker closes.
                this.RequestFocus?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the selection has changed
        /// </summary>
        public void SelectionChanged()
        {
            // Called by the view on list selection changes, so the remove command's enabled state
            // follows IsSelected.
            this.removeFolderCommand.RaiseExecuteChanged();
        }

        /// <summary>
        /// Attach event handlers to model
        /// </summary>
        public void Attach()
        {
            // Must be paired with Detach; otherwise the asset manager keeps this view model alive
            // and keeps updating it.
            this.assetManager.PathsToResourceFiles.CollectionChanged += PathsToResourceFiles_CollectionChanged;
        }

        /// <summary>
        /// Detach event handlers from model
        /// </summary>
        public void Detach()
        {
            this.assetManager.PathsToResourceFiles.CollectionChanged -= PathsToResourceFiles_CollectionChanged;
        }
        #endregion

    }

    /// <summary>
    /// ViewModel for a single resource directory
    /// </summary>
    public class ResourceDirectoryVM : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Used only to produce the displayed Path; matching uses Key.
        /// </summary>
        DirectoryInfo directory;
        bool isSelected;

        #endregion

        #region Properties

        /// <summary>
        /// Unique key of this directory
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Path
        /// </summary>
        public string Path => directory.FullName;

        /// <summary>
        /// True, if this folder is selected
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Raises the change notification on every set, even when the value is unchanged.
                isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="ResourceDirectoryVM"/>
        /// </summary>
        /// <param name="path">The path to the respective directory</param>
        public ResourceDirectoryVM(string path)
        {
            // DirectoryInfo.FullName is an absolute, normalized path while Key keeps the string as
            // given, so for a relative input such as "res" the two differ.
            this.directory = new DirectoryInfo(path);
            this.Key = path;
        }
    }
}
