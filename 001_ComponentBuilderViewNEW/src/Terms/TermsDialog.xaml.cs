/*
 * Terms dialog code-behind whose constructor sets the checkbox state before InitializeComponent
 * loads the XAML.
 */
using SIMULTAN.UI.Controls.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Terms
{
    /// <summary>
    /// Interaction logic for TermsDialog.xaml
    /// </summary>
    public partial class TermsDialog : DTCheckBoxedOkCancelDialog
    {
        public TermsDialog(bool isCheckBoxTicked)
        {
            this.IsCheckBoxTicked = isCheckBoxTicked;
            InitializeComponent();
        }
    }
}
