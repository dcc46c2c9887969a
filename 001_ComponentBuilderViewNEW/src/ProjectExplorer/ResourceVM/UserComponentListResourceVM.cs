using ComponentBuilder.ViewNEW.Components;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ResourceVM
{
    /// <summary>
    /// A <see cref="BaseResourceVM"/> for user component lists
    /// </summary>
    internal class UserComponentListResourceVM : BaseResourceVM
    {
        /// <inheritdoc />
        public override ResourceEntry Resource { get => null; protected set { } }

        /// <inheritdoc />
        public override string Name
        {
            get { return UserComponentList.Name; }
            set
            {
                // A name is admissible only when no other user component list in the project
                // already carries it.
                var validationRes = SIMULTAN.Utils.AdmissibilityQueries.PropertyNameIsAdmissible(value,
                    (newValue) => !this.Project.AllProjectDataManagers.UserComponentLists.Any(y => y.Name == newValue),
                    SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT);

                // An inadmissible name is replaced by the collision-resolved NewName rather than
                // being rejected.
                if (validationRes.Success)

                    this.UserComponentList.Name = value;
                else
                    this.UserComponentList.Name = validationRes.NewName;
            }
        }

        /// <inheritdoc />
        public override bool Exists => true;

        /// <inheritdoc />
        public override bool IsLinked => false;

        /// <inheritdoc />
        public override bool IsContainedFile => true;

        /// <inheritdoc />
        public override bool IsPublic => false;

        /// <inheritdoc />
        public override bool IsReadOnly => false;

        /// <summary>
        /// The user component list
        /// </summary>
        public SimUserComponentList UserComponentList { get; }

        #region Methods

        /// <summary>
        /// Creates a new instance of <see cref="UserComponentListResourceVM"/>
        /// </summary>
        /// <param name="userComponentList">The respective user component list</param>
        /// <param name="projectexplorerVM">Link to the <see cref="ProjectExplorerVM"/></param>
        /// <param name="project">Link to the current project</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        public UserComponentListResourceVM(SimUserComponentList userComponentList, ProjectExplorerVM projectexplorerVM,
            SIMULTAN.Projects.HierarchicalProject project, IServicesProvider serviceProvider, bool loadIcon = true)
            : base(projectexplorerVM, project, serviceProvider, loadIcon)
        {
            this.UserComponentList = userComponentList;
            this.Icon = LocalizationProvider.Instance.ResourceToImageSource("component_list_48");
        }

        /// <inheritdoc />
        protected override bool OnOpenCommand_CanExecute()
        {
            // The list lives in the project data rather than on disk, so it can always be opened.
            return true;
        }

        /// <inheritdoc />
        protected override void OnOpenCommand()
        {
            if (this.OnOpenCommand_CanExecute())
            {
                Open(this.UserComponentList, this.Project, this.ServiceProvider);
                this.IsSelected = true;
            }
        }

        internal override (bool, bool) OnRemoveCommand()
        {
            // The first value is always true; the second is whether the list was actually found
            // and removed.
            var remove = this.Project.AllProjectDataManagers.UserComponentLists.Remove(this.UserComponentList);
            return (true, remove);
        }

        /// <summary>
        /// Opens an editor for the selected user component list
        /// </summary>
        /// <param name="userComponentList">The user component list that should be opened</param>
        /// <param name="project">The current project</param>
        /// <param name="serviceProvider">The service provider for access to all UI services</param>
        public static void Open(SimUserComponentList userComponentList, SIMULTAN.Projects.HierarchicalProject project, IServicesProvider serviceProvider)
        {
            var editorListService = serviceProvider.GetService<IEditorWidgetService>();

            // The content id identifies the editor for this list, so each list gets at most one
            // editor.
            string contentId = SimUserComponentList.GetContentId(userComponentList);
            var editor = editorListService.Find(contentId);
            // Creates an editor only if none exists; otherwise the existing one is focused.
            if (editor == null)
            {
                var mainWindowVM = serviceProvider.GetService<MainWindowVM>();
                var componentManager = project.AllProjectDataManagers.Components;
                var usersManager = project.AllProjectDataManagers.UsersManager;
                editorListService.Open(contentId, new UserComponentListVM(project, componentManager, usersManager, mainWindowVM, serviceProvider, isReadOnlyList: false, userComponentList));
            }
            else
            {
                editor.IsFocused = true;
            }
        }
        #endregion
    }
}
