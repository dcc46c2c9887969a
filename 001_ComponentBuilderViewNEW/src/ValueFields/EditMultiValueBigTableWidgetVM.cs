/*
 * View model for a dock widget that edits one SimMultiValueBigTable in place. The widget title
 * follows the table's name through a PropertyChanged handler attached in the constructor and
 * removed in Dispose, so the instance should be disposed when the widget goes away, or the table
 * keeps it reachable through that handler. Three commands each open a modal dialog and change the
 * table directly once the user confirms: bulk header editing, resizing with default names for
 * added headers, and replacing headers and values from a CSV file.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using Fluent;
using System.Diagnostics.CodeAnalysis;
using SIMULTAN;
using static SIMULTAN.Lang;
using SIMULTAN.Utils;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.MultiValueControls;
using SIMULTAN.UI.Services;
using SIMULTAN.Data.MultiValues;
using System.Runtime.CompilerServices;
using System.IO;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// ViewModel for the edit big table widget <see cref="EditMultiValueBigTableWidget"/>
    /// </summary>
    [ContextRibbonGroup("PART_Contextual_BigTable")]
    
    public class EditMultiValueBigTableWidgetVM : BaseEditMultiValueVM
    {
        #region Commands

        /// <summary>
        /// Opens <see cref="SIMULTAN.UI.Controls.MultiValueControls.BulkEditColandRowHeadersDialog"/> for bulk editing of column and row headers
        /// </summary>
        public ICommand EditColumnRowHeadersCommand { get; private set; }
        /// <summary>
        /// Opens <see cref="MultiValueBigTableSizeDialog"/> for resizing
        /// </summary>
        public ICommand ResizeCommand { get; private set; }
        /// <summary>
        /// Asks for a CSV file and import settings, then replaces the table's headers and values
        /// with the file's content; see OnUpdateMultiValueBigTableValuesFromCSV.
        /// </summary>
        public ICommand UpdateMultiValueBigTableValuesFromCSV { get; private set; }
        #endregion


        /// <summary>
        /// The containing MainWindowVM
        /// </summary>
        private MainWindowContent.MainWindowVM MainWindowVM { get; set; }
        /// <summary>
        /// The containing value field manager
        /// </summary>
        private SimMultiValueCollection ValueFieldManager { get; set; }



        #region Data

        /// <summary>
        /// The table that is currently edited
        /// </summary>
        public SimMultiValueBigTable Table { get; private set; }

        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="table">The table to edit</param>
        /// <param name="mainWindowVM">The containing main window</param>
        /// <param name="servicesProvider">The services provider</param>
        public EditMultiValueBigTableWidgetVM(SimMultiValueBigTable table, MainWindowContent.MainWindowVM mainWindowVM,
            IServicesProvider servicesProvider) : base("EditMultiValueBigTableWidgetVM", servicesProvider)
        {
            this.Table = table;
            // From here the table holds a reference to this instance through the handler until
            // Dispose detaches it.
            this.Table.PropertyChanged += Table_PropertyChanged;
            // The title is built once here; Table_PropertyChanged rebuilds it whenever the name
            // changes later.
            base.Title = string.Format(CM_MVBT_EDITOR_TITLE_FORMAT, table.Name);

            this.MainWindowVM = mainWindowVM;

            this.ValueFieldManager = table.Factory;

            // ResizeCommand gets no can-execute delegate; the other two pass one that always
            // returns true.
            this.ResizeCommand = new LCommand((x) => OnResizeCommand());
            this.EditColumnRowHeadersCommand = new LCommand((x) => OnEditColumnRowHeadersCommand(), (x) => true);
            this.UpdateMultiValueBigTableValuesFromCSV = new LCommand((x) => OnUpdateMultiValueBigTableValuesFromCSV(), (x) => true);
        }

        #region Table Value Changed

        /// <summary>
        /// Callback for the table value changed event
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Value changed event args</param>
        private void Table_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the Name property affects this widget; every other table change is ignored
            // here.
            switch (e.PropertyName)
            {
                case "Name":
                    base.Title = String.Format(CM_MVBT_EDITOR_TITLE_FORMAT, this.Table.Name);
                    break;
            }
        }
        #endregion

        #region Command Handlers

        /// <summary>
        /// Called when the <see cref="EditColumnRowHeadersCommand"/> is executed
        /// </summary>
        private void OnEditColumnRowHeadersCommand()
        {
            // The dialog view model receives the table itself with All_Headers as target, and the
            // dialog is owned by the MainWindow service so it stays in front of that window.
            var vm = new BulkEditColandRowHeadersDialogVM(this.Table, BulkEditorTargetType.All_Headers);
            var dlg = new SIMULTAN.UI.Controls.MultiValueControls.BulkEditColandRowHeadersDialog();
            dlg.DataContext = vm;
            dlg.Owner = base.ServiceProvider.GetService<MainWindow>();

            dlg.ShowWindowDialog();
            // vm.Edit runs only when the dialog did not return false.
            if (dlg.WindowDialogResult == false) return;

            vm.Edit();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The guard limits handler removal to the first Dispose call; base.Dispose still runs
            // every time.
            if (!this.IsDisposed)
            {
                this.Table.PropertyChanged -= Table_PropertyChanged;
            }
            base.Dispose(disposing);
        }

        private void OnUpdateMultiValueBigTableValuesFromCSV()
        {
            // When no file comes back, because no IOpenFileService is registered or the service
            // returns null, the method does nothing.
            var selectedFile = this.ServiceProvider.GetService<IOpenFileService>()?.OpenFile(Lang.CM_VALUEFIELDS_CSVIMPORT_TITLE,
                Lang.SIM_FILTER_CSV_FILES + "|" + Lang.SIM_FILTER_ALL_FILES);
            if (selectedFile != null)
            {
                //Ask user for settings
                CSVExpImpSettingsDialogVM settingsVM = new CSVExpImpSettingsDialogVM(Lang.CM_VALUEFIELDS_CSV_UPDATEDIALOG_TITLE);

                // These prefill the dialog; its FileName later becomes the importer's Name and its
                // FilePath is the file actually read, so changes made in the dialog take effect.
                settingsVM.FileName = selectedFile.Name;
                settingsVM.FilePath = selectedFile.FullName;


                ImportCSVDialog settingsDialog = new ImportCSVDialog();
                settingsDialog.DataContext = settingsVM;
                settingsDialog.ShowWindowDialog();
                if (settingsDialog.WindowDialogResult == false) return;
                // The settings are read back from the dialog's DataContext after it closes.
                settingsVM = settingsDialog.DataContext as CSVExpImpSettingsDialogVM;


                //Import values
                SIMULTAN.Serializer.CSV.MultiValueBigTableComponents newComponents = null;
                try
                {
                    // The four Lang strings go to the importer as row and column header formats
                    // and units. Only CSVImportException is caught below; any other exception from
                    // reading or parsing propagates to the command caller.
                    newComponents = SIMULTAN.Serializer.CSV.CSVToValueFieldImporter.ConvertCsvToMultiValueBigTableComponents(
                        new FileInfo(settingsVM.FilePath),
                        new SIMULTAN.Serializer.CSV.CSVToValueFieldImporterSettings()
                        {
                            Name = settingsVM.FileName,
                            Delimiter = settingsVM.Delimiter,
                            HasColumnHeaders = settingsVM.ColumnHeaders,
                            HasColumnUnits = settingsVM.ColumnUnits,
                            HasRowHeaders = settingsVM.RowHeaders,
                            HasRowUnits = settingsVM.RowUnits,
                            DecimalSeparator = settingsVM.DecimalSeparator
                        },

                        Lang.CM_MBT_NEW_ROW_FORMAT,
                        Lang.CM_MBT_NEW_ROW_UNIT,
                        Lang.CM_MBT_NEW_COLUMN_FORMAT,
                        Lang.CM_MBT_NEW_COLUMN_UNIT);
                }
                catch (SIMULTAN.Serializer.CSV.CSVImportException exc)
                {
                    // The reason selects a localized format string that is filled with
                    // exc.ReasonData and shown as an error; returning here skips ReplaceData, so
                    // the table stays unchanged.
                    this.ServiceProvider.GetService<IMessageService>().ShowMessage(
                       String.Format(CSVImportExceptionTranslations.Translation[exc.Reason], exc.ReasonData), Lang.CM_ERROR, MessageType.Error);
                    return;
                }

                //Replace in current table
                this.Table.ReplaceData(newComponents.ColumnHeaders, newComponents.RowHeaders, newComponents.Values, true);
            }
        }


        /// <summary>
        /// Called when the <see cref="ResizeCommand"/> is executed
        /// </summary>
        private void OnResizeCommand()
        {
            // The dialog starts at the current size; this constructor takes the column count
            // first.
            var dlgVM = new MultiValueBigTableSizeDialogVM(Table.ColumnHeaders.Count, Table.RowHeaders.Count, ServiceProvider);
            var dlg = new MultiValueBigTableSizeDialog(dlgVM)
            {
                Owner = ServiceProvider.GetService<System.Windows.Window>()
            };

            // A null dialog result is treated as cancel.
            var messageResult = dlg.ShowWindowDialog() ?? false;
            if (messageResult)
            {
                int prevRowCount = Table.RowHeaders.Count;
                int prevColCount = Table.ColumnHeaders.Count;

                // Resize takes rows first, then columns.
                Table.Resize(dlgVM.Rows, dlgVM.Columns);

                // Only headers added by the resize get default names, numbered from 1: growing
                // from 3 to 5 rows names indices 3 and 4 with the numbers 4 and 5. When the table
                // shrinks or keeps its size, these loops do not run.
                for (int i = prevRowCount; i < Table.RowHeaders.Count; i++)
                {
                    Table.RowHeaders[i].Name = string.Format(CM_MBT_NEW_ROW_FORMAT, (i + 1));
                    Table.RowHeaders[i].Unit = CM_MBT_NEW_ROW_UNIT;
                }
                // The same default naming is applied to newly added columns.
                for (int i = prevColCount; i < Table.ColumnHeaders.Count; i++)
                {
                    Table.ColumnHeaders[i].Name = string.Format(CM_MBT_NEW_COLUMN_FORMAT, (i + 1));
                    Table.ColumnHeaders[i].Unit = CM_MBT_NEW_COLUMN_UNIT;
                }
            }
        }
        #endregion

        #endregion
    }
}
