/*
 * Runs the dialog-driven workflows of the project explorer: linking external files as resources,
 * replacing linked files, and moving resources between the linked and contained states. Each
 * workflow asks the project whether a file or folder is acceptable and reads the
 * ResourceLocationError flags it gets back. Depending on the flags, it warns and retries the
 * dialog, registers an extra resource folder through TryAddLinkFolder, or gives up. Registering a
 * folder changes the asset manager's PathsToResourceFiles, so later checks in the same workflow
 * see that folder. When linking reports a duplicate, the user is asked before the call is repeated
 * with duplicates allowed.
 */
using SIMULTAN.Data.Assets;
using static SIMULTAN.Lang;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.Utils.Files;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using SIMULTAN.UI.Services;
using System.Windows;


namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    public static class Interactions
    {
        /// <summary>
        /// Maps the ResourceLocationError values to the text placed into the
        /// CM_PROJECTEXPLORER_RESOURCE_ERR_WARN format when a file is being checked; None maps to
        /// an empty string.
        /// </summary>
        public static readonly Dictionary<ResourceLocationError, string> Translation_ResourceCentric = new Dictionary<ResourceLocationError, string>()
        {
            { ResourceLocationError.None, String.Empty },
            { ResourceLocationError.ContainedNotInWorkingDirectory, CM_PROJECTEXPLORER_RESOURCE_ERR_CONTAINED_NOT_IN_WORKING_DIR },
            { ResourceLocationError.LinkedInWorkingDirectory, CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_IN_WORKING_DIR },
            { ResourceLocationError.LinkedNotInFallbacks, CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_NOT_IN_FALLBACKS },
            { ResourceLocationError.InUnfamiliarDirectory, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_IN_UNFAMILIAR_DIR },
            { ResourceLocationError.ResourceNotFound, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_NOT_FOUND },
            { ResourceLocationError.ResourceCannotBeLookedFor, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_CANNOT_BE_LOOKED_FOR }
        };
        /// <summary>
        /// The same mapping for checks where a folder is the subject. It differs from the
        /// resource-centric table only in the LinkedInWorkingDirectory text, and TryMakeLinked is
        /// the only method here that reads it.
        /// </summary>
        public static readonly Dictionary<ResourceLocationError, string> Translation_FolderCentric = new Dictionary<ResourceLocationError, string>()
        {
            { ResourceLocationError.None, String.Empty },
            { ResourceLocationError.ContainedNotInWorkingDirectory, CM_PROJECTEXPLORER_RESOURCE_ERR_CONTAINED_NOT_IN_WORKING_DIR },
            { ResourceLocationError.LinkedInWorkingDirectory, CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_IN_WORKING_DIR_1 },
            { ResourceLocationError.LinkedNotInFallbacks, CM_PROJECTEXPLORER_RESOURCE_ERR_LINKED_NOT_IN_FALLBACKS },
            { ResourceLocationError.InUnfamiliarDirectory, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_IN_UNFAMILIAR_DIR},
            { ResourceLocationError.ResourceNotFound, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_NOT_FOUND },
            { ResourceLocationError.ResourceCannotBeLookedFor, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_CANNOT_BE_LOOKED_FOR },
        };


        /// <summary>
        /// Links the file at the given path into the target folder of the project, without any
        /// retry loop. A file inside the working directory is refused with a warning. A file
        /// outside all registered folders can still be linked if the user registers a new folder.
        /// Linking happens only when the final check returns None.
        /// </summary>
        internal static void TryDropLinkedResourceAndPath(
            IServicesProvider _services,
            HierarchicalProject _project,
            DirectoryInfo _target,
            string _file_path,
            bool _allow_duplicates)
        {
            var file = new FileInfo(_file_path);

            //  Check whether the resource file can be linked directly
            var validity = _project.CanLinkAsResource(file);

            // The working-directory flag is tested first, so if both flags are set the file is
            // refused outright instead of the user being offered a new folder.
            if (validity.HasFlag(ResourceLocationError.LinkedInWorkingDirectory))
            {
                _services.GetService<IMessageService>()?.ShowMessage(
                    String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Translation_ResourceCentric[ResourceLocationError.LinkedInWorkingDirectory]),
                    MessageBoxButton.OK,
                    MessageBoxResult.OK,
                    CM_WARNING,
                    MessageType.Warning);
                return;
            }
            else if (validity.HasFlag(ResourceLocationError.LinkedNotInFallbacks))
            {
                var _action = _services.GetService<IMessageService>()?.ShowMessage(
                    String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Translation_ResourceCentric[ResourceLocationError.LinkedNotInFallbacks]),
                    MessageBoxButton.YesNo,
                    MessageBoxResult.Yes,
                    CM_WARNING,
                    MessageType.Warning);

                if (_action == MessageBoxResult.Cancel)
                    return;

                // Lets the user register a new resource folder; a null folder from the dialog ends
                // the operation.
                var new_folder = TryAddLinkFolder(_services, _project);
                if (new_folder.directory == null)
                    return;
                // This flag from TryAddLinkFolder means the folder was already registered, so the
                // path list did not change and a re-check would give the same answer.
                if (new_folder.error.HasFlag(ResourceLocationError.LinkedInWorkingDirectory))
                {
                    _services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_FOLDER_ERR),
                        MessageBoxButton.OK,
                        MessageBoxResult.OK,
                        CM_WARNING,
                        MessageType.Warning);
                    return;
                }

                // Re-checks against the updated folder list; if the new folder does not cover the
                // file, validity stays non-None and nothing is linked.
                validity = _project.CanLinkAsResource(file);
            }

            // Any other remaining flag, such as ContainedNotInWorkingDirectory or
            // ResourceNotFound, leaves the file unlinked without a message.
            if (validity == ResourceLocationError.None)
            {
                // A true Item2 is answered with the duplicate-link warning; on OK the same link is
                // made again with duplicates allowed.
                var link_status = _project.LinkResourceFile(file, _target, _allow_duplicates);
                if (link_status.Item2 && _services.GetService<IMessageService>()?.ShowMessage(
                    String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, CM_PROJECTEXPLORER_RESOURCE_ERR_DUPLICATE_LINKED),
                    MessageBoxButton.OKCancel,
                    MessageBoxResult.OK,
                    CM_WARNING,
                    MessageType.Warning) == MessageBoxResult.OK)
                    _project.LinkResourceFile(file, _target, true);
            }
        }

        /// <summary>
        /// Lets the user pick a file in a dialog and links it into the target folder, looping until
        /// a file is accepted or the user stops. A file inside the working directory sends the user
        /// back to the dialog on OK. A file outside all registered folders leads to registering a
        /// new folder and a single re-check.
        /// </summary>
        internal static void TryAddLinkedResourceAndPath(
            IServicesProvider _services,
            HierarchicalProject _project,
            DirectoryInfo _target,
            bool _allow_duplicates)
        {
            // file stays null unless a branch accepts the chosen file, and the link step after the
            // loop runs only when it is set.
            bool retry = true;
            FileInfo file = null;

            while (retry)
            {
                var chosen_file = TryChooseLinkedFile(_services, _project);

                // A cancelled file dialog returns a null file, which ends the loop with nothing
                // linked.
                if (chosen_file.file == null)
                {
                    retry = false;
                    break;
                }
                else if (chosen_file.error.HasFlag(ResourceLocationError.LinkedInWorkingDirectory))
                {
                    var _action = _services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Translation_ResourceCentric[ResourceLocationError.LinkedInWorkingDirectory]),
                        MessageBoxButton.OKCancel,
                        MessageBoxResult.OK,
                        CM_WARNING,
                        MessageType.Warning);

                    // OK reopens the file dialog; any other answer ends the workflow.
                    if (_action == MessageBoxResult.OK)
                        retry = true;
                    else
                    {
                        retry = false;
                        break;
                    }
                }
                else if (chosen_file.error.HasFlag(ResourceLocationError.LinkedNotInFallbacks))
                {
                    var _action = _services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Translation_ResourceCentric[ResourceLocationError.LinkedNotInFallbacks]),
                        MessageBoxButton.YesNo,
                        MessageBoxResult.Yes,
                        CM_WARNING,
                        MessageType.Warning);

                    if (_action == MessageBoxResult.Cancel)
                    {
                        retry = false;
                        break;
                    }

                    // The user then picks a folder to register in the asset manager; a null folder
                    // ends the loop.
                    var new_folder = TryAddLinkFolder(_services, _project);
                    if (new_folder.directory == null)
                    {
                        retry = false;
                        break;
                    }
                    else if (new_folder.error.HasFlag(ResourceLocationError.LinkedInWorkingDirectory))
                    {
                        // The folder was already registered; OK restarts from the file dialog, and
                        // Cancel stops.
                        var _retry = _services.GetService<IMessageService>()?.ShowMessage(
                            String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_FOLDER_ERR),
                            MessageBoxButton.OKCancel,
                            MessageBoxResult.OK,
                            CM_WARNING,
                            MessageType.Warning);

                        if (_retry == MessageBoxResult.Cancel)
                        {
                            retry = false;
                            break;
                        }

                        retry = true;
                    }
                    else
                    {
                        // The file is checked again against the new folder; if it is still not
                        // covered, nothing is linked.
                        if (_project.CanLinkAsResource(chosen_file.file) == ResourceLocationError.None)
                            file = chosen_file.file;
                        retry = false;
                    }
                }
                else
                {
                    // Any other result, including None, accepts the file as chosen.
                    file = chosen_file.file;
                    retry = false;
                }
            }

            if (file != null)
            {
                // The same duplicate confirmation as in TryDropLinkedResourceAndPath: a true Item2
                // triggers a warning and, on OK, a second call with duplicates allowed.
                var link_status = _project.LinkResourceFile(file, _target, _allow_duplicates);
                if (link_status.Item2 && _services.GetService<IMessageService>()?.ShowMessage(
                    String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, CM_PROJECTEXPLORER_RESOURCE_ERR_DUPLICATE_LINKED),
                    MessageBoxButton.OKCancel,
                    MessageBoxResult.OK,
                    CM_WARNING,
                    MessageType.Warning) == MessageBoxResult.OK)
                    _project.LinkResourceFile(file, _target, true);
            }
        }

        /// <summary>
        /// Shows the open-file dialog for any file type and checks the choice with
        /// CanLinkAsResource. A cancelled dialog or a missing service yields a null file flagged
        /// ResourceCannotBeLookedFor, which every caller treats as the signal to stop.
        /// </summary>
        private static (FileInfo file, ResourceLocationError error) TryChooseLinkedFile(
            IServicesProvider _services,
            HierarchicalProject _project)
        {
            var chosen_file = _services.GetService<IOpenFileService>()?.OpenFile(CM_ADD_LINKED_RESOURCE_DIALOG_TITILE, SIM_FILTER_ALL_FILES);
            ResourceLocationError error = ResourceLocationError.None;
            if (chosen_file != null)
                error = _project.CanLinkAsResource(chosen_file);
            else
                error |= ResourceLocationError.ResourceCannotBeLookedFor;

            return (chosen_file, error);
        }

        /// <summary>
        /// Lets the user pick a folder and appends it to the asset manager's resource paths, so
        /// later CanLinkAsResource checks can take it into account. The folder is returned with
        /// LinkedInWorkingDirectory when the path list did not grow. It is returned with
        /// ResourceCannotBeLookedFor when no existing folder was chosen.
        /// </summary>
        private static (DirectoryInfo directory, ResourceLocationError error) TryAddLinkFolder(
            IServicesProvider _services,
            HierarchicalProject _project)
        {
            AssetManager asset_manager = _project.AllProjectDataManagers.AssetManager;
            var chosen_folder = _services.GetService<ISelectFolderService>()?.SelectFolder(CM_ASSETDIR_SELECTFOLDER_TITLE, null);

            ResourceLocationError error = ResourceLocationError.None;
            if (chosen_folder != null && chosen_folder.Exists)
            {
                // An unchanged count after Add is read as an already registered path. For example,
                // with two entries, a count still at two afterwards sets the flag.
                var old_count = asset_manager.PathsToResourceFiles.Count;
                asset_manager.PathsToResourceFiles.Add(chosen_folder.FullName);

                if (asset_manager.PathsToResourceFiles.Count == old_count)      //  path already included
                    error |= ResourceLocationError.LinkedInWorkingDirectory;
            }
            else
                error |= ResourceLocationError.ResourceCannotBeLookedFor;

            return (chosen_folder, error);
        }


        /// <summary>
        /// Lets the user choose a new file for an existing linked resource and then swaps it in
        /// through ReplaceLinkedResource. It follows the same retry rules as
        /// TryAddLinkedResourceAndPath, plus a check that the extension is kept.
        /// </summary>
        internal static void TryReplaceLinkedResourceAndPath(
            LinkedResourceFileEntry _resource,
            IServicesProvider _services,
            HierarchicalProject _project,
            bool _allow_duplicates)
        {
            bool retry = true;
            FileInfo file = null;

            while (retry)
            {
                var chosen_file = TryChooseLinkedFile(_services, _project);

                if (chosen_file.file == null)
                {
                    retry = false;
                    break;
                }
                // The extension check comes before the location flags. Both sides include the dot,
                // as in .png, and the comparison is an exact string match, so .PNG counts as a
                // different extension.
                if (_project.AllProjectDataManagers.AssetManager.GetFileExtension(_resource.Key, includeSeparator: true) != chosen_file.file.Extension)
                {
                    var res = _services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, CM_PROJECTEXPLORER_RESOURCE_ERR_MISMATCH_EXT),
                        MessageBoxButton.OKCancel,
                        MessageBoxResult.OK,
                        CM_WARNING,
                        MessageType.Warning);
                    // OK reopens the file dialog; anything else abandons the replacement.
                    if (res == MessageBoxResult.OK)
                        retry = true;
                    else
                    {
                        retry = false;
                        break;
                    }
                }
                else if (chosen_file.error.HasFlag(ResourceLocationError.LinkedInWorkingDirectory))
                {
                    var _action = _services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Translation_ResourceCentric[ResourceLocationError.LinkedInWorkingDirectory]),
                        MessageBoxButton.OKCancel,
                        MessageBoxResult.OK,
                        CM_WARNING,
                        MessageType.Warning);

                    if (_action == MessageBoxResult.OK)
                        retry = true;
                    else
                    {
                        retry = false;
                        break;
                    }
                }
                else if (chosen_file.error.HasFlag(ResourceLocationError.LinkedNotInFallbacks))
                {
                    var _action = _services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Translation_ResourceCentric[ResourceLocationError.LinkedNotInFallbacks]),
                        MessageBoxButton.YesNo,
                        MessageBoxResult.Yes,
                        CM_WARNING,
                        MessageType.Warning);

                    if (_action == MessageBoxResult.Cancel)
                    {
                        retry = false;
                        break;
                    }

                    var new_folder = TryAddLinkFolder(_services, _project);
                    if (new_folder.directory == null)
                    {
                        retry = false;
                        break;
                    }
                    else if (new_folder.error.HasFlag(ResourceLocationError.LinkedInWorkingDirectory))
                    {
                        var _retry = _services.GetService<IMessageService>()?.ShowMessage(
                            String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_FOLDER_ERR),
                            MessageBoxButton.OKCancel,
                            MessageBoxResult.OK,
                            CM_WARNING,
                            MessageType.Warning);

                        if (_retry == MessageBoxResult.Cancel)
                        {
                            retry = false;
                            break;
                        }

                        retry = true;
                    }
                    else
                    {
                        // After a new folder is registered, the file is accepted only if the
                        // project now reports no location error for it.
                        if (_project.CanLinkAsResource(chosen_file.file) == ResourceLocationError.None)
                            file = chosen_file.file;
                        retry = false;
                    }
                }
                else
                {
                    file = chosen_file.file;
                    retry = false;
                }
            }

            if (file != null)
            {
                // A true result is answered with the duplicate-link warning; on OK the replacement
                // is repeated with duplicates allowed.
                if (_project.ReplaceLinkedResource(_resource, file, _allow_duplicates))
                {
                    if (_services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, CM_PROJECTEXPLORER_RESOURCE_ERR_DUPLICATE_LINKED),
                        MessageBoxButton.OKCancel,
                        MessageBoxResult.OK,
                        CM_WARNING,
                        MessageType.Warning) == MessageBoxResult.OK)
                        _project.ReplaceLinkedResource(_resource, file, true);
                }
            }
        }

        /// <summary>
        /// Turns a linked resource into a contained one through LinkedToContained, which receives
        /// the collision name format. Before that, it throws if the linked file is missing. It also
        /// throws if the folder the entry belongs to cannot be found; for a top-level entry that
        /// folder is the project unpack folder.
        /// </summary>
        internal static void TryMakeContained(
            IServicesProvider _services,
            HierarchicalProject _project,
            LinkedResourceFileEntry _resource,
            bool _allow_duplicates)
        {
            DirectoryInfo target_folder;

            var resource_file = new FileInfo(_resource.CurrentFullPath);
            if (!resource_file.Exists)
                throw new ArgumentException("The linked file does not exist!");
            if (_resource.Parent == null)
                target_folder = _project.ProjectUnpackFolder;
            else target_folder = new DirectoryInfo(_resource.Parent.CurrentFullPath);
            if (!target_folder.Exists)
                throw new Exception("The target folder cannot be located. Something went very wrong here!");

            //unlink
            _project.LinkedToContained(_resource, UTIL_GENERAL_COLLISION_FORMAT);
        }

        /// <summary>
        /// Turns a contained resource into a linked one, placed in a folder the user chooses
        /// outside the working directory. The loop repeats the folder dialog after warnings.
        /// target_folder is set only when the folder lies in, or is covered by, a registered
        /// resource path, and ContainedToLinked runs only then.
        /// </summary>
        internal static void TryMakeLinked(
            IServicesProvider _services, 
            HierarchicalProject _project, 
            ContainedResourceFileEntry _resource)
        {
            var resource_file = new FileInfo(_resource.CurrentFullPath);
            if (!resource_file.Exists)
                throw new ArgumentException("The contained file does not exist!");

            DirectoryInfo target_folder = null;

            bool retry = true;
            while (retry)
            {
                var chosen_folder = ChooseTargetLinkFolder(_services, _project);
                // A null folder, or a chosen folder that does not exist, ends the operation.
                if (chosen_folder.directory == null || chosen_folder.error.HasFlag(ResourceLocationError.ResourceCannotBeLookedFor))
                {
                    retry = false;
                    break;
                }
                // None means the folder equals or lies under a registered resource path and can be
                // used directly.
                if (chosen_folder.error == ResourceLocationError.None)
                {
                    target_folder = chosen_folder.directory;
                    retry = false;
                }
                else if (chosen_folder.error.HasFlag(ResourceLocationError.LinkedInWorkingDirectory))
                {
                    //wrapping the target folder back into the project is impossible
                    var _action = _services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Translation_FolderCentric[ResourceLocationError.LinkedInWorkingDirectory]),
                        MessageBoxButton.OKCancel,
                        MessageBoxResult.OK,
                        CM_WARNING,
                        MessageType.Warning);
                    if (_action == MessageBoxResult.OK)
                        retry = true;
                    else
                    {
                        retry = false;
                        break;
                    }
                }
                else if (chosen_folder.error.HasFlag(ResourceLocationError.LinkedNotInFallbacks))
                {
                    var _action = _services.GetService<IMessageService>()?.ShowMessage(
                        String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, Translation_ResourceCentric[ResourceLocationError.LinkedNotInFallbacks]),
                        MessageBoxButton.YesNo,
                        MessageBoxResult.Yes,
                        CM_WARNING,
                        MessageType.Warning);
                    if (_action == MessageBoxResult.Cancel)
                    {
                        retry = false;
                        break;
                    }

                    // Registering opens a second folder dialog, and the folder chosen there is
                    // what is added to the resource paths.
                    var new_folder = TryAddLinkFolder(_services, _project);
                    if (new_folder.directory == null)
                    {
                        retry = false;
                        break;
                    }
                    else if (new_folder.error.HasFlag(ResourceLocationError.LinkedInWorkingDirectory))
                    {
                        // That folder was already registered. The warning also names the folder
                        // dialog title, and OK runs the whole folder choice again.
                        if (_services.GetService<IMessageService>()?.ShowMessage(
                            String.Format(CM_PROJECTEXPLORER_RESOURCE_ERR_WARN, CM_PROJECTEXPLORER_RESOURCE_ERR_RESOURCE_FOLDER_ERR + Environment.NewLine + CM_ASSETDIR_SELECTFOLDER_TITLE),
                            MessageBoxButton.OKCancel,
                            MessageBoxResult.OK,
                            CM_WARNING,
                            MessageType.Warning) == MessageBoxResult.Cancel)
                        {
                            retry = false;
                            break;
                        }
                        retry = true;
                    }
                    else
                    {
                        // The originally chosen folder becomes the target only if it is, or is
                        // under, the newly registered folder.
                        if (String.Equals(new_folder.directory.FullName, chosen_folder.directory.FullName, StringComparison.InvariantCultureIgnoreCase) ||
                            FileSystemNavigation.IsSubdirectoryOf(new_folder.directory.FullName, chosen_folder.directory.FullName, true))
                            target_folder = chosen_folder.directory;
                        retry = false;
                    }
                }
            }

            if (target_folder != null)
            {
                _project.ContainedToLinked(_resource, target_folder, UTIL_GENERAL_COLLISION_FORMAT);
            }
        }

        /// <summary>
        /// Checks a folder the user picks as a link destination. It returns
        /// LinkedInWorkingDirectory for the unpack folder or anything below it, and None for a
        /// folder equal to or under a registered path. It returns LinkedNotInFallbacks for any
        /// other folder, and ResourceCannotBeLookedFor when no existing folder was chosen. For
        /// example, with C:\Lib registered, C:\Lib\Tex gives None and D:\Other gives
        /// LinkedNotInFallbacks.
        /// </summary>
        private static (DirectoryInfo directory, ResourceLocationError error) ChooseTargetLinkFolder(
            IServicesProvider _services, 
            HierarchicalProject _project)
        {
            AssetManager asset_manager = _project.AllProjectDataManagers.AssetManager;
            var chosen_folder = _services.GetService<ISelectFolderService>()?.SelectFolder(CM_ASSETDIR_SELECTFOLDER_TITLE, null);

            ResourceLocationError error = ResourceLocationError.None;
            if (chosen_folder != null && chosen_folder.Exists)
            {
                //Don't allow a link target inside the working dir!
                if(String.Equals(_project.ProjectUnpackFolder.FullName, chosen_folder.FullName) || FileSystemNavigation.IsSubdirectoryOf(_project.ProjectUnpackFolder.FullName, chosen_folder.FullName, true))
                {
                    error |= ResourceLocationError.LinkedInWorkingDirectory;
                    return (chosen_folder, error);
                }

                foreach (var path in asset_manager.PathsToResourceFiles)
                {
                    // Registered paths that no longer exist on disk are skipped, so they cannot
                    // cover a chosen folder.
                    if (Directory.Exists(path))
                    {
                        if (String.Equals(path, chosen_folder.FullName, StringComparison.InvariantCultureIgnoreCase) ||
                        FileSystemNavigation.IsSubdirectoryOf(path, chosen_folder.FullName, true))
                        {
                            // The first matching path ends the search with error still None.
                            return (chosen_folder, error);
                        }
                    }
                        
                }
                error |= ResourceLocationError.LinkedNotInFallbacks;
                return (chosen_folder, error);
            }
            else error |= ResourceLocationError.ResourceCannotBeLookedFor;
            return (chosen_folder, error);
        }
    }
}
