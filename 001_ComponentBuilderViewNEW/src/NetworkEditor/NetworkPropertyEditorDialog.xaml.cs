using ComponentBuilder.ViewNEW.NetworkEditor.Childs;
using ComponentBuilder.ViewNEW.NetworkEditor.Util;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Export;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.NetworkEditor
{
    /// <summary>
    /// Interaction logic for NetworkPropertyEditorDialog.xaml
    /// </summary>
    public partial class NetworkPropertyEditorDialog : DTBaseDialog
    {
        public NetworkPropertyEditorDialog(NetworkPropertyEditorVM vm)
        {
            // DataContext is set before InitializeComponent so the XAML bindings resolve against
            // the view model as soon as they are created.
            DataContext = vm;
            InitializeComponent();
        }

        private void ToggleButton_Click_NonPersistent(object sender, RoutedEventArgs e)
        {
            // Reference comparison: clicking the button of the view already shown changes nothing.
            // The two check flags are always set together so only one button stays checked.
            if (DataContext is NetworkPropertyEditorVM vm && vm.ActiveItems != vm.Parameters)
            {
                vm.ChangeActiveItems(vm.Parameters);
                vm.TransientIsChecked = true;
                vm.PersistentIsChecked = false;
            }
        }

        private void ToggleButton_Click_Persistent(object sender, RoutedEventArgs e)
        {
            if (DataContext is NetworkPropertyEditorVM vm && vm.ActiveItems != vm.PersistentParameters)
            {
                vm.ChangeActiveItems(vm.PersistentParameters);
                vm.PersistentIsChecked = true;
                vm.TransientIsChecked = false;
            }
        }
    }
}
