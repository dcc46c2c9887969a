using SIMULTAN.Data.MultiValues;
using System.Collections.Generic;

namespace SIMULTAN.Serializer.CSV
{
    /// <summary>
    /// Headers and values read from a CSV file, ready to be put into a <see cref="SimMultiValueBigTable"/>
    /// </summary>
    public class MultiValueBigTableComponents
    {
        /// <summary>
        /// The headers of the columns
        /// </summary>
        public List<SimMultiValueBigTableHeader> ColumnHeaders { get; }
        /// <summary>
        /// The headers of the rows
        /// </summary>
        public List<SimMultiValueBigTableHeader> RowHeaders { get; }
        /// <summary>
        /// The values, one list per row with one value per column
        /// </summary>
        public List<List<double>> Values { get; }

        /// <summary>
        /// Initializes a new instance of the MultiValueBigTableComponents class
        /// </summary>
        /// <param name="columnHeaders">The headers of the columns</param>
        /// <param name="rowHeaders">The headers of the rows</param>
        /// <param name="values">The values, one list per row with one value per column</param>
        public MultiValueBigTableComponents(List<SimMultiValueBigTableHeader> columnHeaders, List<SimMultiValueBigTableHeader> rowHeaders,
            List<List<double>> values)
        {
            this.ColumnHeaders = columnHeaders;
            this.RowHeaders = rowHeaders;
            this.Values = values;
        }
    }
}
