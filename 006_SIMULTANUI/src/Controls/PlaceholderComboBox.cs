using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// A Combobox with a placeholder content that is shown, if the combo box content is null or when explicit required.
    /// </summary>
    public class PlaceholderComboBox : ComboBox
    {
        /// <summary>
        /// Property for the placeholder content.
        /// </summary>
        public static readonly DependencyProperty PlaceholderContentProperty =
            DependencyProperty.RegisterAttached("PlaceholderContent", typeof(object), typeof(PlaceholderComboBox));
        /// <summary>
        /// The placeholder content
        /// </summary>
        public object PlaceholderContent
        {
            // These values are only stored here. Showing the placeholder and the invalid state is
            // left to the control's template.
            get { return GetValue(PlaceholderContentProperty); }
            set { SetValue(PlaceholderContentProperty, value); }
        }

        /// <summary>
        /// Property for flag to show the placeholder content or not.
        /// </summary>
        public static readonly DependencyProperty ShowPlaceholderContentProperty =
            DependencyProperty.RegisterAttached("ShowPlaceholderContent", typeof(bool), typeof(PlaceholderComboBox), new PropertyMetadata(false));
        /// <summary>
        /// Flag to show the placeholder content or not. 
        /// If true, the placeholder content is always shown.
        /// If false, only when the combo box content value is null it is.
        /// </summary>
        public bool ShowPlaceholderContent
        {
            // Defaults to false, so the placeholder appears only while the content is null unless
            // it is forced on.
            get { return (bool)GetValue(ShowPlaceholderContentProperty); }
            set { SetValue(ShowPlaceholderContentProperty, value); }
        }

        /// <summary>
        /// Property for flag to mark this as valid/invalid.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.RegisterAttached("IsValid", typeof(bool), typeof(PlaceholderComboBox), new PropertyMetadata(true));
        /// <summary>
        /// Flag to mark this as valid/invalid.
        /// </summary>
        public bool IsValid
        {
            // Defaults to true, so the box counts as valid until something sets it otherwise.
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
    }
}
