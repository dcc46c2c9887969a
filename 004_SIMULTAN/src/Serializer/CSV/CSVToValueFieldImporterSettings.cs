namespace SIMULTAN.Serializer.CSV
{
    /// <summary>
    /// Describes the layout of a CSV file that is imported into a <see cref="SIMULTAN.Data.MultiValues.SimMultiValueBigTable"/>
    /// </summary>
    public class CSVToValueFieldImporterSettings
    {
        /// <summary>
        /// The name of the created table
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The text between two cells of a line. When empty, "," is used
        /// </summary>
        public string Delimiter { get; set; }
        /// <summary>
        /// The decimal separator of the numbers. When empty, "." is used
        /// </summary>
        public string DecimalSeparator { get; set; }
        /// <summary>
        /// True when the first line holds the column names
        /// </summary>
        public bool HasColumnHeaders { get; set; }
        /// <summary>
        /// True when the line after the column names (or the first line) holds the column units
        /// </summary>
        public bool HasColumnUnits { get; set; }
        /// <summary>
        /// True when the first cell of each line holds the row name
        /// </summary>
        public bool HasRowHeaders { get; set; }
        /// <summary>
        /// True when the cell after the row name (or the first cell) of each line holds the row unit
        /// </summary>
        public bool HasRowUnits { get; set; }
    }
}
