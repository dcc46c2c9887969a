/*
 * Attached bool property that, when set to true on one of three multi-value control types, moves
 * focus to that control's name; other objects and false values are ignored.
 */
using System.Windows;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    public static class MultiValueFocusNameBehaviour
    {
        /// <summary>
        /// Defaults to false, and WPF runs the callback only when the value changes, so it must go
        /// back to false before setting true again refocuses.
        /// </summary>
        public static readonly DependencyProperty ShouldFocusProperty =
              DependencyProperty.RegisterAttached("ShouldFocus", typeof(bool), typeof(MultiValueFocusNameBehaviour), new PropertyMetadata(false, ShouldTableFocusChanged));

        public static bool GetShouldFocus(DependencyObject obj) => (bool)obj.GetValue(ShouldFocusProperty);

        public static void SetShouldFocus(DependencyObject obj, bool value) => obj.SetValue(ShouldFocusProperty, value);

        private static void ShouldTableFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null && (bool)e.NewValue == true)
            {
                // Each of the three control types has its own FocusName.
                if (d is MultiValueField3DControl mvF3dControl)
                {
                    mvF3dControl.FocusName();
                }
                else if (d is MultiValueFunctionControl mvFControl)
                {
                    mvFControl.FocusName();
                }
                else if (d is MultiValueBigTableControl mvTControl)
                {
                    mvTControl.FocusName();
                }
            }
        }
    }
}
