using System.Windows;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// Marks the value boxes inside a <see cref="MultiValueBigTableControl"/>: Tab in a marked box does not move the focus
    /// out of the table (the table moves between its cells itself)
    /// </summary>
    public static class MultiValueBigTableControlValueBoxBehaviour
    {
        /// <summary>
        /// Whether the element is a value box of the table
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(MultiValueBigTableControlValueBoxBehaviour),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Returns whether the element is a value box of the table
        /// </summary>
        /// <param name="obj">The element</param>
        /// <returns>True for a value box (or an element inside one)</returns>
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Marks an element as value box of the table
        /// </summary>
        /// <param name="obj">The element</param>
        /// <param name="value">True for a value box</param>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }
    }
}
