/*
 * Closes the project that is open in the main window, and backs the close command, which is
 * enabled only while `IsProjectOpen` is true and is re-checked on each `ProjectChanged` event.
 * `CloseProject` first asks the geometry viewer service to close all its views, and a refusal ends
 * the call with the project still open. After that it detaches the project from the main window,
 * copies settings back to the project file entry and clears the copy-paste service. It then closes
 * and unloads the project through `ZipProjectIO` and resets the shared project manager. When no
 * debugger is attached, failures are shown through the message service instead of being thrown,
 * and component-list error updates are paused for the whole attempt.
 */
using ComponentBuilder.Settings;
using SIMULTAN;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Exceptions;
using SIMULTAN.Projects;
using SIMULTAN.Serializer;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace ComponentBuilder.ViewNEW.MainWindowContent
{
    /// <summary>
    /// Representation of the CloseProject Command with a corresponding ViewModel
    /// </summary>
    public class CloseProjectVM
    {
        /// <summary>
        /// Shared project data holder, reset after each successful close so it can take the next
        /// project.
        /// </summary>
        private ExtendedProjectData projectManager;
        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Command for the "Close the currently opened project"-button 
        /// </summary>
        public LCommand CloseProjectCommand { get; private set; }

        /// <summary>
        /// COnstructor of this ViewModel
        /// </summary>
        /// <param name="mainWindowVM">The Viewmodel of the Main Windwow</param>
        /// <param name="projectManager">The ProjectManager that contains the opened Project </param>
        public CloseProjectVM(MainWindowVM mainWindowVM, ExtendedProjectData projectManager)
        {
            this.mainWindowVM = mainWindowVM;
            this.mainWindowVM.ProjectChanged += this.MainWindowVM_ProjectChanged;

            this.projectManager = projectManager;

            // The can-execute lambda reads `IsProjectOpen` only when the command is queried, so
            // the `ProjectChanged` handler must raise `RaiseExecuteChanged` to refresh bound
            // buttons.
            CloseProjectCommand = new LCommand(x => { CloseProject(); }, x => this.mainWindowVM.IsProjectOpen);
        }
        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            this.CloseProjectCommand.RaiseExecuteChanged();
        }


        /// <summary>
        /// Closes the Project
        /// </summary>
        public bool CloseProject()
        {
            // With nothing open there is nothing to close, so the method skips to the final
            // `return true`.
            if (this.mainWindowVM.CurrentProject != null && this.mainWindowVM.IsProjectOpen)
            {
                try
                {
                    // Paused during teardown; the finally block turns it back on for every exit,
                    // including the early `return false`.
                    this.mainWindowVM.ComponentListVM.UpdateErrors = false;

                    // Captured before the main window properties are set to null below, because
                    // the later steps still need both objects.
                    var projectFile = this.mainWindowVM.CurrentProjectFile;
                    var project = this.mainWindowVM.CurrentProject;

                    var closed = mainWindowVM.ServiceProvider.GetService<IGeometryViewerService>()?.CloseAll(new CancelEventArgs(false));
                    // A missing geometry viewer service counts the same as a cancelled close, and
                    // both return false while the project is still open.
                    if (!closed.HasValue || closed == false) return false;

                    mainWindowVM.CurrentProject.DisableProjectUnpackFolderWatcher();

                    this.mainWindowVM.CurrentProjectFile = null;
                    this.mainWindowVM.CurrentProject = null;

                    // Runs after the project is detached from the window but before it is closed
                    // and unloaded.
                    projectFile.SettingsFromProject(project);
                    mainWindowVM.ServiceProvider.GetService<ICopyPasteService>().Clear();

                    bool containsChanges = project.ContainsUnsavedChanges;

                    // Close and unload are checked separately, so a project that is loaded but not
                    // opened is still unloaded.
                    if (project.IsOpened)
                        ZipProjectIO.Close(project, true);

                    if (project.IsLoaded)
                        ZipProjectIO.Unload(project);

                    projectManager.Reset();

                    return true;
                }
                catch (ProjectFileDeleteException err) when (!Debugger.IsAttached)
                {
                    string files = string.Empty;
                    foreach (var file in err.Files)
                    {
                        // `Item1` is the file, `Item2` the error code, and `Item3` depends on the
                        // code: a process list when the file is locked, an exception for
                        // `IOError`. Unknown codes add only a line break.
                        switch (file.Item2)
                        {
                            case ProjectErrorCode.FileNotFoundError:
                                files += string.Format(Lang.CM_PROJECT_ERR_CODE_NOT_FOUND, file.Item1); break;
                            case ProjectErrorCode.FileLockedError:
                                var procs = (List<Process>)file.Item3;
                                string procnames = "";
                                // Joins names with ", " and leaves no trailing separator, so
                                // processes "a" and "b" give "a, b".
                                for (int i = 0; i < procs.Count; i++)
                                {
                                    procnames += procs[i].ProcessName;
                                    if (i < procs.Count - 1)
                                        procnames += ", ";
                                }
                                files += string.Format(Lang.CM_PROJECT_ERR_CODE_LOCKED, file.Item1, procnames); break;
                            case ProjectErrorCode.IOError:
                                files += string.Format(Lang.CM_PROJECT_ERR_CODE_GENERIC, ((Exception)file.Item3).Message); break;
                            default: break;
                        }
                        files += Environment.NewLine;
                    }

                    string message = String.Format(Lang.CM_PROJECT_ERR_CLOSE, files);
                    mainWindowVM.ServiceProvider.GetService<IMessageService>()?.ShowMessage(message, MessageBoxButton.OK, MessageBoxResult.OK, Lang.CM_WARNING, MessageType.Warning, null);
                }
                catch (Exception err) when (!Debugger.IsAttached)
                {
                    FileInfo exceptionFile = ExceptionToFileWriter.Write(err, null);   //If a debugger is attached, we let the exceptoion propagate, so we do not write a file for it
                    mainWindowVM.ServiceProvider.GetService<IMessageService>()?.ShowMessage(String.Format(Lang.CM_PROJECT_CLOSE_UNKNOWNERROR, exceptionFile.FullName), MessageBoxButton.OK, MessageBoxResult.OK, Lang.CM_ERROR, MessageType.Error, null);
                }
                finally
                {
                    this.mainWindowVM.ComponentListVM.UpdateErrors = true;
                }

                // Reached after either catch handler; depending on where the exception arose, the
                // main window may already have let go of the project.
                return false;
            }

            return true;
        }
    }
}
