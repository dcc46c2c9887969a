/*
 * Code-behind for an OK/Cancel dialog built on DTOkCancelDialog; it only loads its XAML and adds
 * no logic.
 */
using SIMULTAN;
using SIMULTAN.Data.MultiValues;
using System.Windows.Controls;
using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Interaction logic for ExportCSVDialog.xaml
    /// </summary>
    public partial class ExportCSVDialog : DTOkCancelDialog
    {
        public ExportCSVDialog()
        {
            InitializeComponent();
        }
    }
}
