using SIMULTAN;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Helpers;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Users
{
    [SIMULTAN.UI.Controls.ContextRibbonGroup("PART_Contextual_UserManagement")]
    public class UserListVM : SIMULTAN.UI.Controls.BaseDockWidgetVM
    {
        private SimUsersManager usersManager;
        private ExtendedProjectData projectManager;
        private MainWindowContent.MainWindowVM mainWindowVM;

        /// <summary>
        /// True, if a user manager is available
        /// </summary>
        public bool HasProject => mainWindowVM.IsProjectOpen;

        /// <summary>
        /// Lists all users
        /// </summary>
        public ObservableCollection<UserListUserVM> Users { get; private set; }
        /// <summary>
        /// A special view on the users collection. Used for display
        /// </summary>
        public ICollectionView UsersView { get; private set; }

        /// <summary>
        /// Creates a new user
        /// </summary>
        public LCommand NewUserCommand { get; private set; }
        /// <summary>
        /// Deletes the current users
        /// </summary>
        public LCommand DeleteUserCommand { get; private set; }
        /// <summary>
        /// Shows the properties of the selected users
        /// </summary>
        public ICommand ShowPropertiesCommand { get; private set; }

        /// <summary>
        /// True, if users can be edited (i.e. there is a project and the current user is an Administrator)
        /// </summary>
        public bool CanEditUsers { get => HasProject && usersManager.CurrentUser != null && usersManager.CurrentUser.Role == SimUserRole.Administrator; }
        #region Filtering

        /// <summary>
        /// EXPERIMENTAL: Filters the list of users by matching this text with the user name
        /// </summary>
        public string FilterText { get; set; }

        private Regex highlightRegex;
        /// <summary>
        /// EXPERIMENTAL: The filter regex for highlighting
        /// </summary>
        public Regex HighlightRegex
        {
            get => highlightRegex;
            set
            {
                highlightRegex = value;
                NotifyPropertyChanged(nameof(HighlightRegex));
            }
        }

        #endregion

        /// <summary>
        /// Creates a new <see cref="UserListVM"/>
        /// </summary>
        /// <param name="usersManager">The users manager</param>
        /// <param name="projectManager">The target project</param>
        /// <param name="mainWindowVM">The view model of the main window</param>
        /// <param name="serviceProvider">The service provider</param>
        public UserListVM(SimUsersManager usersManager, ExtendedProjectData projectManager, MainWindowContent.MainWindowVM mainWindowVM, IServicesProvider serviceProvider)
            : base("UserList", serviceProvider)
        {
            SupportsReopen = true;

            this.mainWindowVM = mainWindowVM;
            this.mainWindowVM.ProjectChanged += MainWindowVM_ProjectChanged;

            //Set name
            Title = Lang.CM_USERLIST_TITLE;

            this.usersManager = usersManager;
            this.projectManager = projectManager;

            //Commands
            NewUserCommand = new LCommand((x) => { OnNewUserCommand(); }, (x) => CanEditUsers);
            // Both editing commands are enabled only for an administrator while a project is open.
            DeleteUserCommand = new LCommand((x) => { OnDeleteUserCommand(); }, (x) => CanEditUsers);
            ShowPropertiesCommand = new LCommand((x) => { OnShowPropertiesCommand(); });

            //Collection
            Users = new ObservableCollection<UserListUserVM>();
            // The default view is shared by every binding to Users, so the filter set here applies
            // wherever the collection is shown.
            UsersView = CollectionViewSource.GetDefaultView(Users);
            UsersView.Filter = UserViewFilter;
        }

        /// <summary>
        /// Runs on every project open or close. Command availability and HasProject depend on the
        /// project, so they are refreshed before the list is rebuilt.
        /// </summary>
        private void MainWindowVM_ProjectChanged(object sender, System.EventArgs e)
        {
            NotifyPropertyChanged(nameof(HasProject));

            NewUserCommand.RaiseExecuteChanged();
            DeleteUserCommand.RaiseExecuteChanged();

            //Update users
            Users.Clear();
            // The handler is added only while a project is open and removed when it closes, so the
            // list is not updated for a closed project.
            if (mainWindowVM.IsProjectOpen)
            {
                // One wrapper per user is created here; later changes arrive through
                // Users_CollectionChanged.
                usersManager.Users.ForEach(x => Users.Add(new UserListUserVM(x, this, usersManager)));
                usersManager.Users.CollectionChanged += Users_CollectionChanged;
            }
            else { usersManager.Users.CollectionChanged -= Users_CollectionChanged; }
        }

        /// <summary>
        /// Fires for every change to the manager's user list while a project is open; mirrors the
        /// change into Users and rebuilds the property groups so removed users no longer show in
        /// the editor.
        /// </summary>
        private void Users_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Users.HandleCollectionChanged(e, (x) => new UserListUserVM(x, this, usersManager));
            OnSelectionChanged();
        }

        /// <summary>
        /// Filters the list of users
        /// </summary>
        /// <param name="filterText">The filter text</param>
        /// <param name="highlightRegex">The filter regex for highlighting</param>
        public void Filter(string filterText, Regex highlightRegex)
        {
            // FilterText raises no change notification, so the view has to be refreshed by hand
            // after it is set.
            FilterText = filterText;
            UsersView.Refresh();
            HighlightRegex = highlightRegex;
        }

        /// <summary>
        /// A null FilterText shows every user. Matching is a case-sensitive substring test on Name,
        /// and items that are not UserListUserVM are hidden while a filter is set.
        /// </summary>
        private bool UserViewFilter(object obj)
        {
            if (FilterText != null)
            {
                var user = obj as UserListUserVM;
                return user != null && user.Name.Contains(FilterText);
            }

            return true;
        }

        /// <summary>
        /// CanEditUsers is checked again here because the command's CanExecute state is only
        /// refreshed when the project changes.
        /// </summary>
        private void OnNewUserCommand()
        {
            if (CanEditUsers)
            {
                // Create dialog
                var dlg = new NewUserDialogVM(usersManager);

                if (new NewUserDialog(dlg) { Owner = mainWindowVM.Window }.ShowWindowDialog() == true)
                {
                    // Add new user
                    var user = new SimUser(System.Guid.NewGuid(), dlg.Username, dlg.PasswordHash, dlg.EncryptedEncryptionKey, dlg.Role.Value);
                    usersManager.Users.Add(user);

                    // Select newly created user

                    var userVM = Users.FirstOrDefault(x => x.User == user);
                    if (userVM != null)
                        userVM.IsSelected = true;

                    // Afterwards only the new user is selected.
                    Users.Where(x => x != userVM).ForEach((x) =>
                    {
                        x.IsSelected = false;
                    });

                    IsFocused = true;
                }
            }
        }

        private void OnDeleteUserCommand()
        {
            if (CanEditUsers)
            {
                var users = Users.Where(x => x.IsSelected).ToList();
                var cannotDeleteSelf = false;

                // Deletion runs over a copied list because each Remove raises
                // Users_CollectionChanged, which edits Users while this loop runs.
                foreach (var user in users)
                {
                    //User cannot delete itself
                    if (user.User == usersManager.CurrentUser)
                        cannotDeleteSelf = true;

                    else
                        usersManager.Users.Remove(user.User);
                }

                //Don't delete selected user -> Show message
                if (cannotDeleteSelf)
                    ServiceProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_USER_CANNOT_DELETE_ITSELF, Lang.CM_USER_CANNOT_DELETE_ITSELF_TITLE, MessageType.Warning, null);

                IsFocused = true;
            }
        }
        private void OnShowPropertiesCommand()
        {
            // The property groups are rebuilt before the editor gets focus so it shows the current
            // selection.
            OnSelectionChanged();
            mainWindowVM.PropertyEditorVM.IsFocused = true;
        }

        /// <summary>
        /// Called if the selected has changed
        /// </summary>
        public void OnSelectionChanged()
        {
            // With no selection PropertyGroups is set to null, which clears the property editor.
            // The group title uses the user's name for one user and the count for more than one.
            var selected = Users.Where(x => x.IsSelected).ToList();

            if (selected.Count > 0)
            {
                string title;
                if (selected.Count == 1)
                    title = string.Format(Lang.CM_PROPERTYGROUP_USERTITLE_SINGLE, selected[0].Name);
                else
                    title = string.Format(Lang.CM_PROPERTYGROUP_USERTITLE_MULTIPLE, selected.Count);

                // Create Property Groups
                PropertyItemsGroup userproperties = new PropertyItemsGroup(title, "usergroup", selected.Select((u) => PropertyVMFromUser(u.User))); ;
                PropertyGroups = new List<PropertyItemsGroup>() { userproperties };
            }
            else
                PropertyGroups = null;
        }

        /// <summary>
        /// Users are shown read-only when the current user may not edit, and the current user's own
        /// entry is always read-only.
        /// </summary>
        private object PropertyVMFromUser(SimUser user)
        {
            // Readonly user if desired
            if (!CanEditUsers || user == usersManager.CurrentUser)
            {
                return new ReadonlyTypeDescriptor<UserPropertyVM>(new UserPropertyVM(user));
            }
            return new UserPropertyVM(user);
        }
    }
}
