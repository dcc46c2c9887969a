/*
 * Options dialog bound to its view model; closing with OK runs the view model's Apply, whose
 * result decides whether the window stays open.
 */
using SIMULTAN.UI.Controls.Windows;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Options
{
    /// <summary>
    /// Interaction logic for OptionsWindow.xaml
    /// </summary>
    public partial class OptionsWindow : DTOkCancelDialog
    {
        private OptionsWindowVM vm;

        public OptionsWindow(OptionsWindowVM vm)
        {
            this.vm = vm;
            this.DataContext = vm;
            InitializeComponent();
        }

        private void DialogBase_Closing(object sender, CancelEventArgs e)
        {
            if (this.WindowDialogResult.GetValueOrDefault())
            {
                // A true result from Apply cancels closing; closing without OK never calls Apply.
                e.Cancel = this.vm.Apply();
            }
        }
    }
}
