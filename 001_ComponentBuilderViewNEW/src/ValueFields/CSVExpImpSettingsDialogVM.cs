using SIMULTAN.UI;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// View model of the dialogs with the settings of a CSV import or export (<see cref="ImportCSVDialog"/>, <see cref="ExportCSVDialog"/>)
    /// </summary>
    public class CSVExpImpSettingsDialogVM : ViewModelBase
    {
        /// <summary>
        /// The title of the dialog
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// The name of the file (for an import: the name of the new table)
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; NotifyPropertyChanged(nameof(FileName)); }
        }
        private string fileName;

        /// <summary>
        /// The full path of the file
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; NotifyPropertyChanged(nameof(FilePath)); }
        }
        private string filePath;

        /// <summary>
        /// The text between two values of a row
        /// </summary>
        public string Delimiter
        {
            get { return delimiter; }
            set { delimiter = value; NotifyPropertyChanged(nameof(Delimiter)); }
        }
        private string delimiter = ",";

        /// <summary>
        /// The separator between the integral and the fractional part of a number
        /// </summary>
        public string DecimalSeparator
        {
            get { return decimalSeparator; }
            set { decimalSeparator = value; NotifyPropertyChanged(nameof(DecimalSeparator)); }
        }
        private string decimalSeparator = ".";

        /// <summary>
        /// True when the first row holds the column headers
        /// </summary>
        public bool ColumnHeaders
        {
            get { return columnHeaders; }
            set { columnHeaders = value; NotifyPropertyChanged(nameof(ColumnHeaders)); }
        }
        private bool columnHeaders = true;

        /// <summary>
        /// True when the first column holds the row headers
        /// </summary>
        public bool RowHeaders
        {
            get { return rowHeaders; }
            set { rowHeaders = value; NotifyPropertyChanged(nameof(RowHeaders)); }
        }
        private bool rowHeaders = true;

        /// <summary>
        /// True when a row holds the units of the columns
        /// </summary>
        public bool ColumnUnits
        {
            get { return columnUnits; }
            set { columnUnits = value; NotifyPropertyChanged(nameof(ColumnUnits)); }
        }
        private bool columnUnits = false;

        /// <summary>
        /// True when a column holds the units of the rows
        /// </summary>
        public bool RowUnits
        {
            get { return rowUnits; }
            set { rowUnits = value; NotifyPropertyChanged(nameof(RowUnits)); }
        }
        private bool rowUnits = false;

        /// <summary>
        /// Creates a new <see cref="CSVExpImpSettingsDialogVM"/>
        /// </summary>
        /// <param name="title">The title of the dialog</param>
        public CSVExpImpSettingsDialogVM(string title)
        {
            this.Title = title;
        }
    }
}
