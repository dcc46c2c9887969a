using System.Windows;

namespace SIMULTAN.UI.Controls.Windows
{
    /// <summary>
    /// An OK/Cancel dialog with a check box beside the buttons (for example "do not show again").
    /// The state of the check box is <see cref="IsCheckBoxTicked"/>
    /// </summary>
    public class DTCheckBoxedOkCancelDialog : DTOkCancelDialog
    {
        static DTCheckBoxedOkCancelDialog()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DTCheckBoxedOkCancelDialog), new FrameworkPropertyMetadata(typeof(DTCheckBoxedOkCancelDialog)));
        }

        /// <summary>
        /// Identifies the <see cref="IsCheckBoxTicked"/> dependency property
        /// </summary>
        public static readonly DependencyProperty IsCheckBoxTickedProperty =
            DependencyProperty.Register(nameof(IsCheckBoxTicked), typeof(bool), typeof(DTCheckBoxedOkCancelDialog),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// True when the check box is ticked
        /// </summary>
        public bool IsCheckBoxTicked
        {
            get { return (bool)GetValue(IsCheckBoxTickedProperty); }
            set { SetValue(IsCheckBoxTickedProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CheckBoxText"/> dependency property
        /// </summary>
        public static readonly DependencyProperty CheckBoxTextProperty =
            DependencyProperty.Register(nameof(CheckBoxText), typeof(string), typeof(DTCheckBoxedOkCancelDialog), new PropertyMetadata(null));

        /// <summary>
        /// The text beside the check box
        /// </summary>
        public string CheckBoxText
        {
            get { return (string)GetValue(CheckBoxTextProperty); }
            set { SetValue(CheckBoxTextProperty, value); }
        }
    }
}
