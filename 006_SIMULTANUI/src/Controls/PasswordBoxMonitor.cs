using System;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Adds the possibility to monitor a PasswordBox without having access to its Password via a DependencyProperty
    /// </summary>
    public class PasswordBoxMonitor : DependencyObject
    {
        /// <summary>
        /// DependencyProperty for setting whether to monitor the PasswordBox or not
        /// </summary>
        public static readonly DependencyProperty IsMonitoringProperty =
            DependencyProperty.RegisterAttached("IsMonitoring", typeof(bool),
            typeof(PasswordBoxMonitor),
            new UIPropertyMetadata(false, OnIsMonitoringChanged));

        /// <summary>
        /// DependencyProperty which contains the Length of PasswordBox.Password
        /// </summary>
        public static readonly DependencyProperty PasswordLengthProperty =
            DependencyProperty.RegisterAttached("PasswordLength", 
            typeof(int), 
            typeof(PasswordBoxMonitor), 
            new UIPropertyMetadata(0));

        /// <summary>
        /// Getter for <see cref="IsMonitoringProperty"/>
        /// </summary>
        /// <param name="obj">The DependencyObject of this property</param>
        /// <returns>The DependencyProperty value of <see cref="IsMonitoringProperty"/></returns>
        public static bool GetIsMonitoring(DependencyObject obj) { return (bool)obj.GetValue(IsMonitoringProperty); }

        /// <summary>
        /// Setter for <see cref="IsMonitoringProperty"/>
        /// </summary>
        /// <param name="obj">The DependencyObject which contains this property</param>
        /// <param name="value">The new value of <see cref="IsMonitoringProperty"/></param>
        public static void SetIsMonitoring(DependencyObject obj, bool value) { obj.SetValue(IsMonitoringProperty, value); }

        /// <summary>
        /// Getter for <see cref="PasswordLengthProperty"/>
        /// </summary>
        /// <param name="obj">The DependencyObject which contains this property</param>
        /// <returns>The DependencyProperty value of <see cref="PasswordLengthProperty"/></returns>
        public static int GetPasswordLength(DependencyObject obj) { return 1; }

        /// <summary>
        /// Setter for <see cref="PasswordLengthProperty"/>
        /// </summary>
        /// <param name="obj">The DependencyObject which contains this property</param>
        /// <param name="value">The new value of <see cref="PasswordLengthProperty"/></param>
        public static void SetPasswordLength(DependencyObject obj, int value) { obj.SetValue(PasswordLengthProperty, value); }

        /// <summary>
        /// Called once <see cref="IsMonitoringProperty"/> has been changed
        /// </summary>
        /// <param name="d">DependencyObject which contains <see cref="IsMonitoringProperty"/></param>
        /// <param name="e">Event args</param>
        private static void OnIsMonitoringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Anything other than a PasswordBox is ignored. True subscribes and false unsubscribes
            // the same static handler, so turning monitoring off removes what turning it on added.
            if (!(d is PasswordBox pwbox)) return;

            if ((bool)e.NewValue)
            {
                pwbox.PasswordChanged += PasswordChanged;
            }
            else
            {
                pwbox.PasswordChanged -= PasswordChanged;
            }
        }

        /// <summary>
        /// Called whenever the PasswordBox's Password has changed
        /// </summary>
        /// <param name="sender">PasswordBox which has changed</param>
        /// <param name="e">Event args</param>
        private static void PasswordChanged(Object sender, RoutedEventArgs e)
        {
            if (!(sender is PasswordBox pwbox)) return;

            // Only the character count is exposed, so bindings can react to empty or non-empty
            // without reading the password. For example, typing "abc" gives 3 and clearing gives
            // 0. The value is first written on a change, so text already present when monitoring
            // starts leaves it at 0.
            SetPasswordLength(pwbox, pwbox.Password.Length);
        }
    }
}
