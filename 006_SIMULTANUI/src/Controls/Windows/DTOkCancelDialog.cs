using System.Windows;
using System.Windows.Controls.Primitives;

namespace SIMULTAN.UI.Controls.Windows
{
    /// <summary>
    /// A dialog with an OK and a Cancel button below its content (template in Themes/Generic.xaml).
    /// OK closes the dialog with <see cref="DTBaseDialog.WindowDialogResult"/> True, Cancel (or Escape) with False.
    /// Handlers of <see cref="Window.Closing"/> can check the result and keep the dialog open
    /// </summary>
    [TemplatePart(Name = "PART_OkButton", Type = typeof(ButtonBase))]
    [TemplatePart(Name = "PART_CancelButton", Type = typeof(ButtonBase))]
    public class DTOkCancelDialog : DTBaseDialog
    {
        static DTOkCancelDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DTOkCancelDialog), new FrameworkPropertyMetadata(typeof(DTOkCancelDialog)));
        }

        private ButtonBase okButton;
        private ButtonBase cancelButton;

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (this.okButton != null)
                this.okButton.Click -= OkButton_Click;
            if (this.cancelButton != null)
                this.cancelButton.Click -= CancelButton_Click;

            this.okButton = GetTemplateChild("PART_OkButton") as ButtonBase;
            this.cancelButton = GetTemplateChild("PART_CancelButton") as ButtonBase;

            if (this.okButton != null)
                this.okButton.Click += OkButton_Click;
            if (this.cancelButton != null)
                this.cancelButton.Click += CancelButton_Click;
        }

        /// <summary>
        /// Confirms the dialog, just like the OK button: sets the result to True and closes the dialog
        /// </summary>
        protected void OK()
        {
            this.WindowDialogResult = true;
            this.Close();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            OK();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.WindowDialogResult = false;
            this.Close();
        }
    }
}
