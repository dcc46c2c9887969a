using System;

namespace SIMULTAN.Serializer.CSV
{
    /// <summary>
    /// Thrown when a CSV file cannot be imported
    /// </summary>
    public class CSVImportException : Exception
    {
        /// <summary>
        /// Why the import failed
        /// </summary>
        public CSVImportExceptionReason Reason { get; }

        /// <summary>
        /// The values that describe the failure (see the members of <see cref="CSVImportExceptionReason"/>),
        /// meant as arguments for a message format
        /// </summary>
        public object[] ReasonData { get; }

        /// <summary>
        /// Initializes a new instance of the CSVImportException class
        /// </summary>
        /// <param name="reason">Why the import failed</param>
        /// <param name="reasonData">The values that describe the failure</param>
        public CSVImportException(CSVImportExceptionReason reason, params object[] reasonData)
            : base(string.Format("CSV import failed: {0} ({1})", reason, string.Join(", ", reasonData)))
        {
            this.Reason = reason;
            this.ReasonData = reasonData;
        }
    }
}
