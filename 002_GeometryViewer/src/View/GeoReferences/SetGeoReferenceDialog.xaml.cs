/*
 * Code-behind for the dialog that edits a geo reference point, bound to a SetGeoReferenceDialogVM.
 */
using GeometryViewer.Model;
using SIMULTAN.Data.SimMath;
using System.Windows;
using System.Windows.Input;

namespace GeometryViewer.View.GeoReferences
{
    /// <summary>
    /// Interaction logic for SetGeoReferenceDialog.xaml
    /// </summary>
    public partial class SetGeoReferenceDialog : SIMULTAN.UI.Controls.Windows.DTOkCancelDialog
    {
        public SetGeoReferenceDialog(SetGeoReferenceDialogVM vm)
        {
            // The view model is bound and given this dialog before InitializeComponent, so
            // bindings created while the XAML loads already find it.
            this.DataContext = vm;
            vm.MainDialog = this;

            InitializeComponent();
        }

        private void DialogBase_Loaded(object sender, RoutedEventArgs e)
        {
            this.PART_TextBox_Longitude.Focus();
        }

        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
    }
}
