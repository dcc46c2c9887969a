using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.ValueMappings;

namespace SIMULTAN.UI.Helper
{
    /// <summary>
    /// The timeline of a value mapping's table: the columns when an object's index selects a row, the rows when it
    /// selects a column. A step shows the name of its header
    /// </summary>
    public class BigTableTimelineData : ITimelineData
    {
        private SimMultiValueBigTable table;
        private SimComponentIndexUsage usage;

        /// <inheritdoc />
        public int Count => this.usage == SimComponentIndexUsage.Row ? this.table.ColumnHeaders.Count : this.table.RowHeaders.Count;

        /// <summary>
        /// Creates a new <see cref="BigTableTimelineData"/>
        /// </summary>
        /// <param name="table">The table</param>
        /// <param name="usage">How an object's index addresses the table</param>
        public BigTableTimelineData(SimMultiValueBigTable table, SimComponentIndexUsage usage)
        {
            this.table = table;
            this.usage = usage;
        }

        /// <inheritdoc />
        public string HeaderAt(int index)
        {
            return this.usage == SimComponentIndexUsage.Row ? this.table.ColumnHeaders[index].Name : this.table.RowHeaders[index].Name;
        }
    }
}
