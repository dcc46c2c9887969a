using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Controls.TypeEditors
{
	/// <summary>
	/// Control for displaying a <see cref="SimComponentAccessPrivilege"/> in a clickable 
	/// textbock that toggles between <see cref="AccessTypeModifier.None"/> and <see cref="AccessTypeModifier.All"/>
	/// </summary>
	public class ComponentAccessTypeButton : ComponentAccessTypeTextBlock
	{
		/// <summary>
		/// The Modifier DependencyProperty
		/// </summary>
		public static readonly DependencyProperty ModifierProperty =
			DependencyProperty.Register("Modifier", typeof(AccessTypeModifier), typeof(ComponentAccessTypeTextBlock), new PropertyMetadata(AccessTypeModifier.None));

		/// <summary>
		/// Gets or sets the Modifier
		/// </summary>
		public AccessTypeModifier Modifier
		{
			get => (AccessTypeModifier)GetValue(ModifierProperty);
			set => SetValue(ModifierProperty, value);
		}

		/// <summary>
		/// Creates a new ComponentAccessTypeButton
		/// </summary>
		public ComponentAccessTypeButton()
		{
			// The command parameter is ignored. Every click runs the same toggle.
			this.ClickCommand = new LCommand(x => OnClickCommand());
		}

		#region Command

		/// <summary>
		/// Gets the click command
		/// </summary>
		public ICommand ClickCommand { get; private set; }

		private void OnClickCommand()
		{
			// Only All switches to None. None and the mixed Any state both switch to All, so the
			// first click on a mixed state grants access to all.
			if (this.Modifier == AccessTypeModifier.All)
			{
				this.Modifier = AccessTypeModifier.None;
			}
			else
			{
				this.Modifier = AccessTypeModifier.All;
			}
		}

		#endregion
	}

	/// <summary>
	/// Control for displaying a <see cref="SimComponentAccessPrivilege"/> in a textblock
	/// </summary>
	public class ComponentAccessTypeTextBlock : UserControl
	{
		/// <summary>
		/// The Value DependencyProperty
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(SimComponentAccessPrivilege), typeof(ComponentAccessTypeTextBlock), new PropertyMetadata(SimComponentAccessPrivilege.Read));

		/// <summary>
		/// Gets or sets the Value
		/// </summary>
		public SimComponentAccessPrivilege Value
		{
			get => (SimComponentAccessPrivilege)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}
	}
}
