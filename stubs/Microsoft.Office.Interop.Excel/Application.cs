// Stand-in for Microsoft.Office.Interop.Excel: Application, the Excel program. The Excel program is not part of this
// build, so creating the application fails like the interop assembly does on a machine without Excel.

using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The Excel program
    /// </summary>
    public class Application
    {
        /// <summary>
        /// The HRESULT of a COM class that is not registered (REGDB_E_CLASSNOTREG)
        /// </summary>
        internal const int ClassNotRegistered = unchecked((int)0x80040154);

        /// <summary>
        /// Whether the program window is shown
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// The open workbooks
        /// </summary>
        public Workbooks Workbooks { get; }

        /// <summary>
        /// Starts the Excel program. Always fails: the Excel program is not available
        /// </summary>
        /// <exception cref="COMException">Thrown always (REGDB_E_CLASSNOTREG)</exception>
        public Application()
        {
            throw new COMException("The Excel program is not available", ClassNotRegistered);
        }

        /// <summary>
        /// Recalculates all open workbooks
        /// </summary>
        public void Calculate()
        {
        }

        /// <summary>
        /// Runs a macro
        /// </summary>
        /// <param name="Macro">The name of the macro</param>
        /// <returns>The value returned by the macro</returns>
        public object Run(object Macro)
        {
            return null;
        }
    }
}
