using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// The data grid of the views: read-only rows the user cannot add or delete, full row selection
    /// </summary>
    public class DTDataGrid : DataGrid
    {
        /// <summary>
        /// Creates a new <see cref="DTDataGrid"/>
        /// </summary>
        public DTDataGrid()
        {
            this.CanUserAddRows = false;
            this.CanUserDeleteRows = false;
            this.SelectionUnit = DataGridSelectionUnit.FullRow;
            this.HeadersVisibility = DataGridHeadersVisibility.Column;
        }
    }
}
