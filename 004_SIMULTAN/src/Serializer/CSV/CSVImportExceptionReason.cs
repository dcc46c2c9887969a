namespace SIMULTAN.Serializer.CSV
{
    /// <summary>
    /// The reasons why a CSV file could not be imported (<see cref="CSVImportException.Reason"/>)
    /// </summary>
    public enum CSVImportExceptionReason
    {
        /// <summary>
        /// The file contains no lines. ReasonData: the file name
        /// </summary>
        EmptyCsv,
        /// <summary>
        /// The file contains no line of values after the header lines. ReasonData: the number of lines needed
        /// </summary>
        NotEnoughRows,
        /// <summary>
        /// The lines contain no value after the header columns. ReasonData: the number of columns needed
        /// </summary>
        NotEnoughColumns,
        /// <summary>
        /// A line has another number of columns than the first line. ReasonData: the (1-based) line number,
        /// the number of columns of the first line, the number of columns of this line
        /// </summary>
        ColumnCountMissmatch,
        /// <summary>
        /// A value is not a number. ReasonData: the (1-based) line number, the (1-based) column number, the text
        /// </summary>
        ParseFailed,
    }
}
