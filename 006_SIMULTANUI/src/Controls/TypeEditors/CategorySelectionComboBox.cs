using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SIMULTAN.Data.Components;

namespace SIMULTAN.UI.Controls.TypeEditors
{
	/// <summary>
	/// Generic widget control for selecting <see cref="SimCategory"/>
	/// </summary>
	public class CategorySelectionComboBox : UserControl
	{
		/// <summary>
		/// The Value DependencyProperty
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register("Value", typeof(SimCategory), typeof(CategorySelectionComboBox), new PropertyMetadata(SimCategory.None, Value_Changed));

		/// <summary>
		/// Gets or sets the Value, use <see cref="Converter.CategoryToCharsConverter"/> to access the
		/// displayed letters for the categories.
		/// </summary>
		public SimCategory Value
		{
			get => (SimCategory)GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		/// <summary>
		/// The IsDropDownOpen DependencyProperty
		/// </summary>
		public static readonly DependencyProperty IsDropDownOpenProperty =
			DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(CategorySelectionComboBox), new PropertyMetadata(false, IsDropDownOpen_Changed));

		/// <summary>
		/// Gets or sets the flag if the dropdown is open
		/// </summary>
		public bool IsDropDownOpen
		{
			get => (bool)GetValue(IsDropDownOpenProperty);
			set => SetValue(IsDropDownOpenProperty, value);
		}

		/// <summary>
		/// Catches key presses
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Escape closes the dropdown, but the key is still passed to the base handler.
			if (e.Key == Key.Escape)
			{
				this.IsDropDownOpen = false;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Catches lost focus
		/// Closes dropdown if the focus isn't on the dropdown anymore.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLostMouseCapture(MouseEventArgs e)
		{
			// This reacts only when this control itself lost capture. If capture moved to an
			// element inside this control's popup, the dropdown stays open.
			if (e.OriginalSource == this)
			{
				if (Mouse.Captured == null ||
					Utils.XamlUtils.FindParentWithPopup<CategorySelectionComboBox>(Mouse.Captured as DependencyObject) != this)
				{
					this.IsDropDownOpen = false;
					e.Handled = true;
				}
			}
			base.OnLostMouseCapture(e);
		}

		/// <summary>
		/// Catches mouse presses
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseUp(e);

			var source = e.OriginalSource as DependencyObject;
			// A mouse-up inside this control or its popup arms captureOnChange, so the next Value
			// change takes capture back.
			if (Utils.XamlUtils.FindParentWithPopup<CategorySelectionComboBox>(source) == this)
			{
				captureOnChange = true;
			}
		}

		/// <summary>
		/// Called when IsDropDownOpen changed
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void IsDropDownOpen_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var cb = (CategorySelectionComboBox)d;
			if ((bool)e.NewValue)
			{
				// While open, subtree capture routes mouse input to this control and its children,
				// so losing that capture signals the dropdown should close.
				Mouse.Capture(cb, CaptureMode.SubTree);
			}
			else if (Mouse.Captured == cb)
			{
				Mouse.Capture(null);
			}
		}

		private bool captureOnChange = false;

		/// <summary>
		/// Called when the Value changed
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void Value_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var cb = (CategorySelectionComboBox)d;
			// The flag is cleared before capturing again, so only one Value change per click
			// re-takes capture.
			if (cb.captureOnChange)
			{
				cb.captureOnChange = false;
				Mouse.Capture(cb, CaptureMode.SubTree);
			}
		}
	}
}
