/*
 * Wraps a SimUser for a property grid. Its name and role are exposed as editable properties whose
 * writes go straight to the user, and the user's change events are renamed and raised again here.
 */
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Users
{
    public class UserPropertyVM : ViewModelBase
    {
        /// <summary>
        /// Maps SimUser property names to this VM's names. For example, a change to Name is raised
        /// as Username, while other user properties raise nothing.
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        { { "Name", nameof(Username) },
          { "Role", nameof(Role) }
        };

        SimUser user;

        public UserPropertyVM(SimUser user)
        {
            this.user = user;

            // The subscription lets the user hold a reference to this VM until Dispose removes it.
            user.PropertyChanged += User_PropertyChanged;
        }

        [DisplayName("CM_PROP_USERNAME")]
        [Category("CM_PROPCATEGORY_USER")]
        public string Username { get => user.Name; set => user.Name = value; }

        [DisplayName("CM_PROP_ROLE")]
        [Category("CM_PROPCATEGORY_USER")]
        public SimUserRole Role { get => user.Role; set => user.Role = value; }

        private void User_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (propertyTranslation.ContainsKey(e.PropertyName))
                this.NotifyPropertyChanged(propertyTranslation[e.PropertyName]);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes only on the first Dispose.
            if (!this.IsDisposed)
                user.PropertyChanged -= User_PropertyChanged;

            base.Dispose(disposing);
        }
    }
}
