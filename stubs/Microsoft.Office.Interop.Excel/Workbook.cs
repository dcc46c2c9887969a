// Stand-in for Microsoft.Office.Interop.Excel: Workbook, a workbook open in the Excel program.

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// A workbook open in the Excel program
    /// </summary>
    public class Workbook
    {
        /// <summary>
        /// Saves the workbook
        /// </summary>
        public void Save()
        {
        }
    }
}
