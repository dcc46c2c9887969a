using SIMULTAN.Data.Components;
using System.ComponentModel;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A rule that reads a range of a sheet back into a parameter after the sheet has been processed
    /// (a single cell becomes the parameter's value, a larger range a value table the parameter points to)
    /// </summary>
    public class SimDataMappingReadRule : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The sheet to read from
        /// </summary>
        public string SheetName
        {
            get { return this.sheetName; }
            set { if (this.sheetName != value) { this.sheetName = value; NotifyPropertyChanged(nameof(SheetName)); } }
        }
        private string sheetName = string.Empty;

        /// <summary>
        /// The range of cells to read (zero-based)
        /// </summary>
        public RowColumnRange Range
        {
            get { return this.range; }
            set
            {
                if (!this.range.Equals(value))
                {
                    this.range = value;
                    NotifyPropertyChanged(nameof(Range));
                }
            }
        }
        private RowColumnRange range = new RowColumnRange(0, 0, 1, 1);

        /// <summary>
        /// The parameter that receives the data
        /// </summary>
        public SimBaseParameter Parameter
        {
            get { return this.parameter; }
            set { if (this.parameter != value) { this.parameter = value; NotifyPropertyChanged(nameof(Parameter)); } }
        }
        private SimBaseParameter parameter;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Creates a copy of the rule (pointing to the same parameter)
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingReadRule Clone()
        {
            return new SimDataMappingReadRule { SheetName = this.SheetName, Range = this.Range, Parameter = this.Parameter };
        }
    }
}
