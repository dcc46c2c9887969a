using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using System;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Users
{
    /// <summary>
    /// View model of a user in the user list
    /// </summary>
    public class UserListUserVM : ViewModelBase
    {
        /// <summary>
        /// The user
        /// </summary>
        public SimUser User { get; }

        /// <summary>
        /// The name of the user
        /// </summary>
        public string Name => User.Name;

        /// <summary>
        /// The role of the user
        /// </summary>
        public SimUserRole Role => User.Role;

        /// <summary>
        /// True when this user is the user who is logged in
        /// </summary>
        public bool IsCurrentUser => User == usersManager.CurrentUser;

        /// <summary>
        /// True when the user is selected in the list. A change updates the properties shown for the selection
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    NotifyPropertyChanged(nameof(IsSelected));
                    userList.OnSelectionChanged();
                }
            }
        }
        private bool isSelected = false;

        private UserListVM userList;
        private SimUsersManager usersManager;

        /// <summary>
        /// Creates a new <see cref="UserListUserVM"/>
        /// </summary>
        /// <param name="user">The user</param>
        /// <param name="userList">The list that shows the user</param>
        /// <param name="usersManager">The users manager the user belongs to</param>
        public UserListUserVM(SimUser user, UserListVM userList, SimUsersManager usersManager)
        {
            if (user == null)
                throw new ArgumentNullException(nameof(user));

            this.User = user;
            this.userList = userList;
            this.usersManager = usersManager;

            this.User.PropertyChanged += User_PropertyChanged;
        }

        private void User_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimUser.Name))
                NotifyPropertyChanged(nameof(Name));
            else if (e.PropertyName == nameof(SimUser.Role))
                NotifyPropertyChanged(nameof(Role));
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
                this.User.PropertyChanged -= User_PropertyChanged;

            base.Dispose(disposing);
        }
    }
}
