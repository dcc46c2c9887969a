using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.Utils;

namespace SIMULTAN.UI.Controls.TypeEditors
{
	/// <summary>
	/// Custom ItemsControl for showcasing and modifying access profiles
	/// </summary>
	public class AccessProfileWidget : Control, INotifyPropertyChanged
	{
		/// <summary>
		/// The Profiles DependencyProperty
		/// </summary>
		public static readonly DependencyProperty ProfilesProperty =
			DependencyProperty.Register("Profiles", typeof(IEnumerable<object>), typeof(AccessProfileWidget), new PropertyMetadata(null, Profiles_Changed));

		/// <summary>
		/// Gets or sets the AccessProfiles (<see cref="AccessProfileWidgetVM"/>
		/// </summary>
		public IEnumerable<object> Profiles
		{
			get => (IEnumerable<object>)GetValue(ProfilesProperty);
			set => SetValue(ProfilesProperty, value);
		}

		/// <summary>
		/// The IsReadOnly DependencyProperty
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(AccessProfileWidget));

		/// <summary>
		/// Gets or sets the IsReadOnly property
		/// </summary>
		public bool IsReadOnly
		{
			get => (bool)GetValue(IsReadOnlyProperty);
			set => SetValue(IsReadOnlyProperty, value);
		}

		#region Access Managers

		/// <summary>
		/// Creates a new AccessProfileWidget
		/// </summary>
		public AccessProfileWidget()
		{
			// Items is never null, even before Profiles is set.
			this.Items = new List<object>();
		}

		/// <summary>
		/// Updates the Profile
		/// </summary>
		private void UpdateProfile()
		{
			// A new list is assigned and PropertyChanged is raised for Items, because a plain List
			// does not report its own changes to bindings.
			this.Items = new List<object>();

			if (Profiles != null)
			{
				// Profiles must be non-empty and contain only AccessProfileWidgetVM. An empty
				// sequence makes First throw. Role and service provider come from the first
				// element only.
				var currentRole = ((AccessProfileWidgetVM)Profiles.First()).CurrentRole;
				var serviceProvider = ((AccessProfileWidgetVM)Profiles.First()).ServiceProvider;
				// The current role comes first, followed by a null entry, then the other roles.
				// Each item covers the same role across every selected component, so one edit
				// applies to all of them.
				this.Items.Add(new AccessProfileItem(currentRole, currentRole, serviceProvider, Profiles.Select(x => ((AccessProfileWidgetVM)x).AccessProfile[currentRole])));
				this.Items.Add(null);

				// The current role is excluded here because it was already added above.
				foreach (var role in System.Enum.GetValues(typeof(SimUserRole)).Cast<SimUserRole>().Where(x => x != currentRole))
				{
					this.Items.Add(new AccessProfileItem(role, currentRole, serviceProvider, Profiles.Select(x => ((AccessProfileWidgetVM)x).AccessProfile[role])));
				}
			}

			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.Items)));
		}

		/// <summary>
		/// Updates when the profiles changed
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void Profiles_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is AccessProfileWidget profile)
			{
				profile.UpdateProfile();
			}
		}

		#endregion

		/// <summary>
		/// The property changed event
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Gets items currently displayed
		/// </summary>
		public List<object> Items { get; private set; }
	}

	/// <summary>
	/// Manages the <see cref="SimAccessProfileEntry"/> of one component
	/// </summary>
	public class AccessProfileWidgetVM
	{
		/// <summary>
		/// Gets the AccessProfile
		/// </summary>
		public SimAccessProfile AccessProfile { get; }

		/// <summary>
		/// Gets the current user role
		/// </summary>
		public SimUserRole CurrentRole { get; }

		/// <summary>
		/// Gets the service provider
		/// </summary>
		public IServicesProvider ServiceProvider { get; }

		/// <summary>
		/// Creates a new AccessProfileWidgetVM
		/// </summary>
		/// <param name="accessProfile">The access profile of the respective component</param>
		/// <param name="currentRole">The current user role</param>
		/// <param name="serviceProvider">The service provider</param>
		public AccessProfileWidgetVM(SimAccessProfile accessProfile, SimUserRole currentRole, IServicesProvider serviceProvider)
		{
			this.AccessProfile = accessProfile;
			this.CurrentRole = currentRole;
			this.ServiceProvider = serviceProvider;
		}
	}
}
