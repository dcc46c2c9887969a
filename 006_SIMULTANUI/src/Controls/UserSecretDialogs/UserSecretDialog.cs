using System;
using System.Linq;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Controls.Windows;

namespace SIMULTAN.UI.Controls.UserSecretDialogs
{

	/// <summary>
	/// Represents an input dialog with real time semantic validation 
	/// </summary>
	public partial class UserSecretDialog : DTOkCancelDialog
	{
		/// <summary>
		/// Gets the viewmodel
		/// </summary>
		public UserSecretDialogVM VM => (UserSecretDialogVM)DataContext;

		/// <summary>
		/// Creates a new UserSecretDialog
		/// </summary>
		/// <param name="vm">The viewmodel</param>
		/// <exception cref="ArgumentNullException"><paramref name="vm"/> is null </exception>
		public UserSecretDialog(UserSecretDialogVM vm)
		{
			if (vm == null)
			{
				throw new ArgumentNullException(nameof(vm));
			}

			// DataContext is assigned before InitializeComponent so XAML bindings resolve against
			// the view model as the window loads. The VM property reads this value back.
			DataContext = vm;
			InitializeComponent();
		}

		/// <summary>
		/// OnClosed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			// The parameter is written only when the dialog was confirmed. Cancelling or closing
			// leaves the component's parameters untouched.
			if (this.WindowDialogResult == true)
			{
				this.VM.Commit();
			}
		}
	}

	/// <summary>
	/// Represents the VM of the UserSecretDialog
	/// </summary>
	public class UserSecretDialogVM
	{
		/// <summary>
		/// Gets the component
		/// </summary>
		public SimComponent Component { get; }

		/// <summary>
		/// Gets the name of the secret parameter that should be written
		/// </summary>
		public string ParameterName { get; }

		/// <summary>
		/// Gets the text
		/// </summary>
		public string Text { get; }

		/// <summary>
		/// Gets the title
		/// </summary>
		public string Title { get; }

		/// <summary>
		/// Gets or sets the secret text
		/// </summary>
		public string SecretText { get; set; }

		/// <summary>
		/// Gets the full name of the parameter (user specific)
		/// </summary>
		private string ParameterNameFull
		{
			get
			{
				var projectData = Component.Factory.ProjectData;
				// The current user's id is appended in "N" format (32 hex digits, no hyphens), so
				// each user gets a separate parameter on the same component. For example, base
				// name "__Key" plus the id gives "__Key" followed by those 32 digits.
				return this.ParameterName + projectData.UsersManager.CurrentUser.Id.ToString("N");
			}
		}

		/// <summary>
		/// Creates a new UserSecretDialogVM
		/// </summary>
		/// <param name="text">The text showcasing what type of secret should be entered</param>
		/// <param name="title">The title showing what type of secret is entered</param>
		/// <param name="component">The component the secret should be stored in</param>
		/// <param name="parameterName">The name of the secret patameter. Should start with '__'.</param>
		/// <exception cref="ArgumentNullException"><paramref name="component"/> is null</exception>
		/// <exception cref="ArgumentException"><paramref name="parameterName"/> is null or empty</exception>
		public UserSecretDialogVM(string text, string title, SimComponent component, string parameterName)
		{
			if (component == null)
			{
				throw new ArgumentNullException(nameof(component));
			}

			if (String.IsNullOrEmpty(parameterName))
			{
				throw new ArgumentException(nameof(parameterName));
			}

			this.Text = text;
			this.Title = title;
			this.Component = component;
			this.ParameterName = parameterName;

			var projectData = Component.Factory.ProjectData;
			var secretParameter = this.FindParameter();

			// If no parameter exists yet for this user, the text starts empty. Otherwise only the
			// first element of the decrypted tuple is shown.
			if (secretParameter != null)
			{
				SecretText = projectData.UsersManager.DecryptUserSecret(secretParameter.Value).Item1;
			}
			else
			{
				SecretText = String.Empty;
			}
		}

		/// <summary>
		/// Finds the secret parameter of the current user
		/// </summary>
		/// <returns></returns>
		private SimStringParameter FindParameter()
		{
			var projectData = Component.Factory.ProjectData;
			// If the first parameter with this name is not a SimStringParameter, the result is
			// null, so Commit treats it as missing.
			return Component.Parameters.FirstOrDefault(x => x.NameTaxonomyEntry.Text == this.ParameterNameFull) as SimStringParameter;
		}

		/// <summary>
		/// Commits the changes
		/// </summary>
		public void Commit()
		{
			var projectData = Component.Factory.ProjectData;
			var pars = this.FindParameter();

			// On first commit the parameter is created. Later commits overwrite its value. Both
			// branches store only the encrypted text.
			if (pars == null)
			{
				pars = new SimStringParameter(this.ParameterNameFull, projectData.UsersManager.EncryptUserSecret(this.SecretText), SimParameterOperations.All);
				Component.Parameters.Add(pars);
			}
			else
			{
				pars.Value = projectData.UsersManager.EncryptUserSecret(this.SecretText);
			}
		}
	}
}
