using System;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// A PasswordBox with a watermark text that is shown, if the Password box is empty
    /// </summary>
    [TemplatePart(Name = "PART_PasswordBox", Type = typeof(PasswordBox))]
    public class PlaceholderPasswordBox : UserControl
    {
        /// <summary>
        /// The inner password box
        /// </summary>
        public PasswordBox PasswordBox { get; private set; }

        /// <summary>
        /// Property for the placeholder text.
        /// </summary>
        public static readonly DependencyProperty PlaceholderTextProperty =
            DependencyProperty.RegisterAttached(nameof(PlaceholderText), typeof(string), typeof(PlaceholderPasswordBox));

        /// <summary>
        /// Gets or sets value for the placeholder text.
        /// </summary>
        public string PlaceholderText
        {
            get { return (string)GetValue(PlaceholderTextProperty); }
            set { SetValue(PlaceholderTextProperty, value); }
        }

        /// <summary>
        /// Property for flag to mark this as valid/invalid.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.RegisterAttached("IsValid", typeof(bool), typeof(PlaceholderPasswordBox), new PropertyMetadata(true));
        /// <summary>
        /// Flag to mark this as valid/invalid.
        /// </summary>
        public bool IsValid
        {
            // Defaults to true, so the box counts as valid until something sets it otherwise.
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Called once the control template has been applied
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Looked up again each time a template is applied. It stays null if the template has
            // no PasswordBox named PART_PasswordBox.
            PasswordBox = GetTemplateChild("PART_PasswordBox") as PasswordBox;
        }

        /// <summary>
        /// Called once this object gets focused. Focuses the PasswordBox instead
        /// </summary>
        /// <param name="e">OnGotFocus argument</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Moves keyboard focus into the inner box so typing reaches it. Before the template is
            // applied, or without the part, nothing happens.
            if (PasswordBox != null)
            {
                PasswordBox.Focus();
            }
        }
    }
}
