// Stand-in for Microsoft.Office.Interop.Excel: Workbooks, the open workbooks of the Excel program.

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The open workbooks of the Excel program
    /// </summary>
    public class Workbooks
    {
        /// <summary>
        /// Opens a workbook (parameter names and order as in the interop assembly)
        /// </summary>
        /// <returns>The opened workbook</returns>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            return new Workbook();
        }
    }
}
