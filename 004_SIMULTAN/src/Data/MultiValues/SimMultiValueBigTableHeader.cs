using System.ComponentModel;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// The header (name and unit) of a row or a column of a <see cref="SimMultiValueBigTable"/>
    /// </summary>
    public class SimMultiValueBigTableHeader : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The name of the row or column
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }
        private string name;

        /// <summary>
        /// The unit of the values in the row or column
        /// </summary>
        public string Unit
        {
            get { return unit; }
            set
            {
                if (unit != value)
                {
                    unit = value;
                    NotifyPropertyChanged(nameof(Unit));
                }
            }
        }
        private string unit;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimMultiValueBigTableHeader class
        /// </summary>
        /// <param name="name">The name of the row or column</param>
        /// <param name="unit">The unit of the row or column</param>
        public SimMultiValueBigTableHeader(string name, string unit)
        {
            this.name = name;
            this.unit = unit;
        }

        /// <summary>
        /// Creates a copy of the header
        /// </summary>
        /// <returns>A new header with the same name and unit</returns>
        public SimMultiValueBigTableHeader Clone()
        {
            return new SimMultiValueBigTableHeader(this.name, this.unit);
        }
    }
}
