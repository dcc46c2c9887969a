// Stand-in for Microsoft.Office.Interop.Excel: XlPlatform, the platform a text file was written on.

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The platform a text file was written on
    /// </summary>
    public enum XlPlatform
    {
        /// <summary>
        /// Macintosh
        /// </summary>
        xlMacintosh = 1,
        /// <summary>
        /// Windows
        /// </summary>
        xlWindows = 2,
        /// <summary>
        /// MS-DOS
        /// </summary>
        xlMSDOS = 3,
    }
}
