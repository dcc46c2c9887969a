/*
 * An OK/Cancel dialog whose content comes from its XAML. Its VM property casts the DataContext to
 * ReservedParametersDialogVM and is null for any other type.
 */
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Windows;
using System.Windows;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.Parameters
{
    /// <summary>
    /// Interaction logic for ReservedParametersDialog.xaml
    /// </summary>
    public partial class ReservedParametersDialog : DTOkCancelDialog
    {
        public ReservedParametersDialog()
        {
            InitializeComponent();
        }

        private ReservedParametersDialogVM VM => this.DataContext as ReservedParametersDialogVM;
        
    }
}
