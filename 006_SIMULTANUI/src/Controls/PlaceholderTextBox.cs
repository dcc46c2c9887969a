using System;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// A TextBox with a watermark text that is shown, if the Text box is empty.    
    /// </summary>
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    public class PlaceholderTextBox : UserControl
    {
        /// <summary>
        /// Set in OnApplyTemplate. It is null before that, or when the template has no TextBox
        /// named PART_TextBox.
        /// </summary>
        private TextBox textBox;

        /// <summary>
        /// Property for the textbox text.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached(nameof(Text), typeof(string), typeof(PlaceholderTextBox));
        /// <summary>
        /// Value of the textbox text.
        /// </summary>
        public string Text
        {
            // This is a property of this control only. Nothing here copies it to or from the inner
            // TextBox, so linking the two is left to the template.
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }

        }

        /// <summary>
        /// Property for the placeholder text.
        /// </summary>
        public static readonly DependencyProperty PlaceholderTextProperty =
            DependencyProperty.RegisterAttached(nameof(PlaceholderText), typeof(string), typeof(PlaceholderTextBox));
        /// <summary>
        /// Value for the placeholder text.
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
            DependencyProperty.RegisterAttached("IsValid", typeof(bool), typeof(PlaceholderTextBox), new PropertyMetadata(true));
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

            textBox = GetTemplateChild("PART_TextBox") as TextBox;
        }

        /// <summary>
        /// Called once this object gets focused. Focuses the TextBox instead
        /// </summary>
        /// <param name="e">OnGotFocus argument</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Moves keyboard focus into the inner TextBox so typing reaches it. Before the
            // template is applied, or without the part, nothing happens.
            if (textBox != null)
            {
                textBox.Focus();
            }
        }
    }
}
