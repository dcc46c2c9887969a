using System;
using System.Collections.Generic;
using System.IO;
using SIMULTAN.UI.Services;
using System.Windows;
using SIMULTAN.Data.Assets;
using System.Windows.Controls;
using ComponentBuilder.ViewNEW.ProjectExplorer.Dialogs;
using ComponentBuilder.ViewNEW.MainWindowContent;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Provides an user interface to interact with the project system
    /// </summary>
    public class ProjectService : IProjectService
    {
        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Creates a new ProjectService
        /// </summary>
        /// <param name="mainWindowVM">The mainwindowVM</param>
        public ProjectService(MainWindowVM mainWindowVM)
        {
            this.mainWindowVM = mainWindowVM;
        }

        /// <summary>
        /// Opens a <see cref="SelectResourceDialog"/> to select a resource in the project
        /// </summary>
        /// <param name="title">The title of the window (or null to use the default)</param>
        /// <param name="filter">The file filter (see <see cref="Microsoft.Win32.OpenFileDialog"/> for more information)</param>
        /// <param name="owner">The owner of the dialog</param>
        /// <returns>The selected resource of null if the action has been canceled</returns>
        public ResourceFileEntry OpenFile(string title, string filter, Window owner)
        {
            // All three dialogs require an open project and throw otherwise.
            if (!mainWindowVM.IsProjectOpen)
                throw new Exception("Only availble when a project has been loaded");

            // Single selection; the result is read from SelectedResource.
            var dialogVM = new SelectResourceDialogVM(this.mainWindowVM, mainWindowVM.ServiceProvider)
            {
                Title = title,
                Filter = filter,
                SelectionMode = SelectionMode.Single
            };
            var dialog = new SelectResourceDialog(dialogVM);

            // Without an owner the main window is used as owner.
            if (owner != null)
                dialog.Owner = owner;
            else
                dialog.Owner = mainWindowVM.Window;

            bool? res = dialog.ShowWindowDialog();

            // Only an explicit true returns the selection; a canceled or closed dialog returns
            // null.
            if (res == true)
            {
                return dialogVM.SelectedResource;
            }
            return null;
        }

        /// <summary>
        /// Opens a <see cref="SelectResourceDialog"/> to select a multiple resources in the project
        /// </summary>
        /// <param name="title">The title of the window (or null to use the default)</param>
        /// <param name="filter">The file filter (see <see cref="Microsoft.Win32.OpenFileDialog"/> for more information)</param>
        /// <param name="owner">The owner of the dialog</param>
        /// <returns>The selected resources or null if the action has been canceled</returns>
        public List<ResourceFileEntry> OpenFiles(string title, string filter, Window owner)
        {
            if (!mainWindowVM.IsProjectOpen)
                throw new Exception("Only availble when a project has been loaded");

            // Extended selection allows several entries; the result is read from
            // SelectedResources.
            var dialogVM = new SelectResourceDialogVM(this.mainWindowVM, mainWindowVM.ServiceProvider)
            {
                Title = title,
                Filter = filter,
                SelectionMode = SelectionMode.Extended
            };

            var dialog = new SelectResourceDialog(dialogVM);

            if (owner != null)
                dialog.Owner = owner;
            else
                dialog.Owner = mainWindowVM.Window;

            // Same owner and result rules as OpenFile.
            bool? res = dialog.ShowWindowDialog();

            if (res == true)
            {
                return dialogVM.SelectedResources;
            }
            return null;
        }

        /// <summary>
        /// Tries to save the project
        /// </summary>
        /// <returns>Returns true when the project has been saved</returns>
        public bool Save()
        {
            // Any exception from the save command is turned into false, so callers cannot tell a
            // failed save from a command that could not run.
            try
            {
                if (this.mainWindowVM.SaveProjectVM.SaveCommand.CanExecute(null))
                {
                    this.mainWindowVM.SaveProjectVM.SaveCommand.Execute(null);
                    // True only means the command ran without throwing.
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a <see cref="SaveResourceDialog"/> to let the user choose a file to save
        /// </summary>
        /// <param name="title">The title of the dialog window</param>
        /// <param name="filter">The file filter (see <see cref="Microsoft.Win32.SaveFileDialog"/> for more information)</param>
        /// <param name="appendExtension">The extension that should be appended automatically</param>
        /// <param name="owner">The owner of the dialog</param>
        /// <returns>The <see cref="FileInfo"/> for the selected path. Returns null of the dialog has been canceled</returns>
        public FileInfo SaveFile(string title, string filter, string appendExtension = null, Window owner = null)
        {
            if (!mainWindowVM.IsProjectOpen)
                throw new Exception("Only availble when a project has been loaded");

            // The filter and extension are handed to the dialog VM unchanged.
            var dialogVM = new SaveResourceDialogVM(this.mainWindowVM, mainWindowVM.ServiceProvider)
            {
                Title = title,
                AppendExtension = appendExtension,
                Filter = filter
            };
            var dialog = new SaveResourceDialog(dialogVM);

            if (owner != null)
                dialog.Owner = owner;
            else
                dialog.Owner = mainWindowVM.Window;

            // Only an explicit true returns the chosen file; otherwise null.
            bool? res = dialog.ShowWindowDialog();

            if (res == true)
            {
                return dialogVM.SelectedFile;
            }
            return null;
        }
    }
}
