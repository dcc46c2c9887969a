using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;

namespace SIMULTAN.UI.Controls.TypeEditors
{
	/// <summary>
	/// Manages the <see cref="SimAccessProfileEntry"/>s for one <see cref="SimUserRole"/>
	/// </summary>
	public class AccessProfileItem : INotifyPropertyChanged
	{
		private SimUserRole role;
		private SimUserRole currentUser;
		private IEnumerable<SimAccessProfileEntry> accessProfiles;
		private IServicesProvider serviceProvider;

		/// <summary>
		/// Gets the role
		/// </summary>
		public SimUserRole Role => role;

		/// <summary>
		/// Gets or sets the read access
		/// </summary>
		public AccessTypeModifier ReadAccess
		{
			// The value is combined over all managed profiles, so it reads Any when they disagree.
			get => CombineAccess(SimComponentAccessPrivilege.Read);
			set => UpdateProfile(SimComponentAccessPrivilege.Read, value);
		}

		/// <summary>
		/// Gets or sets the write access
		/// </summary>
		public AccessTypeModifier WriteAccess
		{
			get => CombineAccess(SimComponentAccessPrivilege.Write);
			set => UpdateProfile(SimComponentAccessPrivilege.Write, value);
		}

		/// <summary>
		/// Gets or sets the supervize access
		/// </summary>
		public AccessTypeModifier SupervizeAccess
		{
			get => CombineAccess(SimComponentAccessPrivilege.Supervize);
			set => UpdateProfile(SimComponentAccessPrivilege.Supervize, value);
		}

		/// <summary>
		/// Gets or sets the release access
		/// </summary>
		public AccessTypeModifier ReleaseAccess
		{
			get => CombineAccess(SimComponentAccessPrivilege.Release);
			set => UpdateProfile(SimComponentAccessPrivilege.Release, value);
		}

		private bool _suppressChanged;

		/// <summary>
		/// Creates a new AccessProfileItem
		/// </summary>
		/// <param name="role">The give user role</param>
		/// <param name="currentUser">The current user role (used for warnings about defacto access removal)</param>
		/// <param name="serviceProvider">Service provider</param>
		/// <param name="accessProfiles">The access profiles this item manages</param>
		public AccessProfileItem(SimUserRole role, SimUserRole currentUser, IServicesProvider serviceProvider,
			IEnumerable<SimAccessProfileEntry> accessProfiles)
		{
			this.currentUser = currentUser;
			this.role = role;
			this.serviceProvider = serviceProvider;
			this.accessProfiles = accessProfiles;

			// Each entry is subscribed so that changes made elsewhere refresh the four access
			// properties.
			this.accessProfiles.ForEach(x => x.PropertyChanged += Tracker_PropertyChanged);
		}

		/// <summary>
		/// Called when a property has changed
		/// </summary>
		/// <param name="prop"></param>
		protected virtual void NotifyPropertyChanged(string prop)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
		}

		/// <summary>
		/// The property changed event
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Updates the profile
		/// </summary>
		/// <param name="type">The type to modify</param>
		/// <param name="modifier">The modifier</param>
		private void UpdateProfile(SimComponentAccessPrivilege type, AccessTypeModifier modifier)
		{
			// A read change on the user's own role is ignored without any message, so users cannot
			// remove their own read access.
			if (type == SimComponentAccessPrivilege.Read &&
				this.currentUser == role)
			{
				//Don't allow defacto read removal for oneself
				return;
			}
			else if (type == SimComponentAccessPrivilege.Write &&
				this.currentUser != role &&
				this.currentUser != SimUserRole.Administrator)
			{
				//Warn about defacto access removal if currentUser != role
				var msgResult = serviceProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_WARN_LOOSE_WRITE_ACCESS, MessageBoxButton.YesNo, MessageBoxResult.No,
					Lang.CM_WARN_LOOSE_WRITE_ACCESS_TITLE, MessageType.Warning, null);
			
				// Only an explicit Yes proceeds. No, or a null result because no message service
				// is registered, abandons the change. The warning is skipped for the user's own
				// role and for administrators.
				if (msgResult != MessageBoxResult.Yes)
				{
					return;
				}
			}

			// Per-entry change events are suppressed during the bulk edit, so listeners get one
			// set of four notifications instead of four per entry.
			this._suppressChanged = true;

			// All sets the flag on every profile. Any and None both clear it everywhere.
			if (modifier == AccessTypeModifier.All)
			{
				accessProfiles.ForEach(x => x.Access |= type);
			}
			else
			{
				accessProfiles.ForEach(x => x.Access &= ~type);
			}

			this._suppressChanged = false;

			this.NotifyAllPropertiesChanged();
		}

		/// <summary>
		/// Handles the changes in the access profiles
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Tracker_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!this._suppressChanged)
			{
				this.NotifyAllPropertiesChanged();
			}
		}

		private void NotifyAllPropertiesChanged()
		{
			NotifyPropertyChanged(nameof(ReadAccess));
			NotifyPropertyChanged(nameof(WriteAccess));
			NotifyPropertyChanged(nameof(SupervizeAccess));
			NotifyPropertyChanged(nameof(ReleaseAccess));
		}

		/// <summary>
		/// Combines the access of all managed profiles for the given type
		/// </summary>
		/// <param name="accessType">The type</param>
		/// <returns></returns>
		private AccessTypeModifier CombineAccess(SimComponentAccessPrivilege accessType)
		{
			// all starts true, so an empty profile set reports All. Example: one profile with Read
			// and one without gives all = false, some = true, which is Any.
			bool all = true;
			// If all is false and some is true, some have access, others don't have access
			bool some = false;
			foreach (var profile in accessProfiles)
			{
				var hasAccess = profile.Access.HasFlag(accessType);
				all &= hasAccess;
				some |= hasAccess;
			}

			if (all) { return AccessTypeModifier.All; }
			else if (some) { return AccessTypeModifier.Any; }
			else { return AccessTypeModifier.None; }
		}
	}

}
