using System.Windows;

namespace SIMULTAN.UI.Controls.Windows
{
    /// <summary>
    /// Base class of the dialogs. The result of the dialog is kept in <see cref="WindowDialogResult"/>, which, unlike
    /// <see cref="Window.DialogResult"/>, can be set and read while the dialog is closing (for example to validate the input
    /// and keep the dialog open)
    /// </summary>
    public class DTBaseDialog : DTWindow
    {
        /// <summary>
        /// The result of the dialog: True when confirmed, False when cancelled, null when closed otherwise
        /// </summary>
        public bool? WindowDialogResult { get; set; } = null;

        /// <summary>
        /// Creates a new dialog
        /// </summary>
        public DTBaseDialog()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar = false;
        }

        /// <summary>
        /// Shows the dialog modally and waits until it is closed
        /// </summary>
        /// <returns>The <see cref="WindowDialogResult"/></returns>
        public bool? ShowWindowDialog()
        {
            this.ShowDialog();
            return this.WindowDialogResult;
        }
    }
}
