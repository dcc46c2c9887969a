/*
 * Base view model for file resources in the project explorer, wrapping a ResourceEntry and
 * exposing its name, existence, link type, visibility and write access. Renaming goes through the
 * Name setter: it asks for confirmation when a contained file's extension would change, validates
 * the name against the project, then renames through the project. The new name appears later, when
 * the resource raises its own PropertyChanged. The constructor sets the icon and tooltip and
 * subscribes to that event, translating model property names to this view model's names; Dispose
 * removes the subscription.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Debugging;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM
{
    /// <summary>
    /// Abstract base class for any type of resource in the <see cref="ProjectExplorerVM"/>
    /// </summary>
    public abstract class ResourceVM : BaseResourceVM
    {
        #region Fields

        /// <summary>
        /// Maps a resource property name to the view model properties to re-raise; for example, a
        /// Visibility change raises IsPublic. Properties not listed here are not forwarded.
        /// </summary>
        static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(Resource.Name), new List<string>() { nameof(Name) } },
            { nameof(Resource.UserWithWritingAccess), new List<string>() { nameof(IsReadOnly) } },
            { nameof(Resource.Exists), new List<string>() { nameof(Exists) } },
            { nameof(Resource.Visibility), new List<string>() { nameof(IsPublic) } },
        };

        /// <summary>
        /// Extension of the name last seen, so NotifyExtensionChanged fires only when a rename
        /// really changes it.
        /// </summary>
        string extension;
        /// <summary>
        /// Remembers whether this instance uses file icons, so the icon is refreshed when a missing
        /// file appears; derived classes that pass false keep their own icon.
        /// </summary>
        bool isLoadedIcon;

        #endregion

        #region Properties

        /// <inheritdoc />
        public override ResourceEntry Resource { get; protected set; }

        /// <inheritdoc />
        public override string Name
        {
            get { return Resource.Name; }
            set
            {
                // Nothing happens when the name is unchanged or while prevent_name_setter is set;
                // the flag is raised around the error message below, so any set arriving during
                // that message is ignored.
                if (!prevent_name_setter && this.Resource.Name != value)
                {
                    string currExtension = Path.GetExtension(this.Resource.Name);
                    string newExtension = Path.GetExtension(value);

                    bool changeExtensionConfirmed = true;

                    // Only contained files ask for confirmation, and the extension test ignores
                    // case, so "a.PDF" to "a.pdf" passes without a prompt.
                    if (this.Resource is ContainedResourceFileEntry && !string.Equals(currExtension, newExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        //Request confirmation
                        var res = this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(
                            SIMULTAN.Lang.CM_PROJECTEXPLORER_EXTENSION_CHANGE_CONFIRM,
                            MessageBoxButton.YesNo, MessageBoxResult.Yes, SIMULTAN.Lang.CM_WARNING,
                            icon: MessageType.Warning);

                        // If no message service is registered, res is null, so the change counts
                        // as not confirmed and the rename is dropped.
                        changeExtensionConfirmed = res == MessageBoxResult.Yes;
                    }

                    if (changeExtensionConfirmed)
                    {
                        //Request rename
                        var validationRes = this.Project.CanRenameResourceEntry(this.Resource, value, SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT, false);

                        if (!validationRes.Success)
                        {
                            prevent_name_setter = true;
                            this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(SIMULTAN.Lang.CM_PROJECTEXPLORER_RESOURCE_ERR_RENAME_INVALID, MessageBoxButton.OK, MessageBoxResult.OK, SIMULTAN.Lang.CM_ERROR);
                            prevent_name_setter = false;
                            return;
                        }

                        // The name returned by validation is used, which may differ from the typed
                        // value.
                        this.Project.RenameResourceEntry(this.Resource, validationRes.NewName, SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override bool Exists
        {
            get { return Resource.Exists; }
        }

        /// <inheritdoc />
        public override bool IsLinked
        {
            get { return Resource is LinkedResourceFileEntry; }
        }

        /// <inheritdoc />
        public override bool IsContainedFile
        {
            get { return Resource is ContainedResourceFileEntry; }
        }

        /// <inheritdoc />
        public override bool IsPublic { get { return Resource.Visibility == SimComponentVisibility.AlwaysVisible; } }

        /// <summary>
        /// True if the current user has readonly access to this resource.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                // Without a users manager or a logged-in user, the resource is always treated as
                // read-only.
                if (this.Project.AllProjectDataManagers.UsersManager == null)
                    return true;

                if (this.Project.AllProjectDataManagers.UsersManager.CurrentUser == null)
                    return true;

                // The resource is writable when the user's role equals the role holding write
                // access, or when the user is an Administrator.
                return this.Resource.UserWithWritingAccess != this.Project.AllProjectDataManagers.UsersManager.CurrentUser.Role
                    && this.Project.AllProjectDataManagers.UsersManager.CurrentUser.Role != SimUserRole.Administrator;
            }
        }

        #endregion

        /// <summary>
        /// Constructor for derived resource VMs
        /// </summary>
        /// <param name="resource">The respective resource</param>
        /// <param name="projectexplorerVM">Link to the <see cref="ProjectExplorerVM"/></param>
        /// <param name="project">Link to the current project</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        /// <param name="loadIcon">Should the icon be loaded?</param>
        protected ResourceVM(ResourceEntry resource, ProjectExplorerVM projectexplorerVM, SIMULTAN.Projects.HierarchicalProject project,
            IServicesProvider serviceProvider, bool loadIcon = true)
            : base(projectexplorerVM, project, serviceProvider)
        {
            this.isLoadedIcon = loadIcon;
            this.Resource = resource;

            // Initial extension, compared in Resource_PropertyChanged after later renames.
            extension = Path.GetExtension(resource.Name);

            // A file icon is only loaded for an existing file; otherwise the icon is set later,
            // when Exists turns true.
            if (loadIcon && resource.Exists)
            {
                var assetManager = this.Project.AllProjectDataManagers.AssetManager;
                this.Icon = FileIconProvider.GetFileIcon(resource.CurrentFullPath, assetManager.GetFileExtension(resource.Key, false), IconSize.LARGE);
            }

            // Existing files show their full path; missing ones show a not-found message with the
            // relative path.
            if (Resource.Exists)
                ToolTip = Resource.CurrentFullPath;
            else
                ToolTip = String.Format(SIMULTAN.Lang.CM_PROJECTEXPLORER_FILE_NOT_FOUND, Resource.CurrentRelativePath);

            // In debug mode the key is appended, e.g. " [ID=42]".
            if (DebuggingManager.Instance.ShowDebugInfo)
                ToolTip += String.Format(" [ID={0}]", Resource.Key);

            // This handler keeps the view model referenced by the resource until Dispose removes
            // it.
            Resource.PropertyChanged += Resource_PropertyChanged;
        }

        private void Resource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.TryGetValue(e.PropertyName, out List<string> mapping))
            {
                mapping.ForEach(x => NotifyPropertyChanged(x));
            }

            // Here the extension comparison is case-sensitive, so "a.pdf" renamed to "a.PDF" does
            // raise NotifyExtensionChanged even though the setter asked for no confirmation.
            if (e.PropertyName == "Name")
            {
                string currentExtension = Path.GetExtension(this.Resource.Name);
                if (currentExtension != extension)
                {
                    this.extension = currentExtension;
                    NotifyExtensionChanged();
                }
            }
            else if (e.PropertyName == "Exists" && isLoadedIcon && Resource.Exists)
            {
                // Reloads the file icon when a previously missing file becomes available.
                var assetManager = this.Project.AllProjectDataManagers.AssetManager;
                this.Icon = FileIconProvider.GetFileIcon(Resource.CurrentFullPath, assetManager.GetFileExtension(Resource.Key, false), IconSize.LARGE);
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The handler is removed only on the first dispose; base disposal runs on every call.
            if (!IsDisposed)
            {
                Resource.PropertyChanged -= Resource_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
