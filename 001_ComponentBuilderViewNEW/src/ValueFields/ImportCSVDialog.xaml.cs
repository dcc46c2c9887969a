using SIMULTAN.UI.Controls.Windows;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Dialog with the settings of a CSV import. The DataContext is a <see cref="CSVExpImpSettingsDialogVM"/>
    /// </summary>
    public partial class ImportCSVDialog : DTOkCancelDialog
    {
        /// <summary>
        /// Creates a new <see cref="ImportCSVDialog"/>
        /// </summary>
        public ImportCSVDialog()
        {
            InitializeComponent();
        }
    }
}
