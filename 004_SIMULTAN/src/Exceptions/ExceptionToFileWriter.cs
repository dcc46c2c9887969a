using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SIMULTAN.Exceptions
{
    /// <summary>
    /// Writes exceptions (with inner exceptions and stack traces) into text files, so that users can pass them on
    /// </summary>
    public static class ExceptionToFileWriter
    {
        /// <summary>
        /// The directory the files are written to (a folder in the temp directory of the user)
        /// </summary>
        public static DirectoryInfo Directory => new DirectoryInfo(Path.Combine(Path.GetTempPath(), "SIMULTAN", "Exceptions"));

        /// <summary>
        /// Writes an exception into a new file in <see cref="Directory"/>
        /// </summary>
        /// <param name="exception">The exception</param>
        /// <param name="additionalInformation">Text written before the exception (may be null)</param>
        /// <returns>The written file</returns>
        public static FileInfo Write(Exception exception, string additionalInformation = null)
        {
            var directory = Directory;
            if (!directory.Exists)
                directory.Create();

            var now = DateTime.Now;
            var file = new FileInfo(Path.Combine(directory.FullName,
                string.Format("Exception_{0}_{1}.txt", now.ToString("yyyyMMdd_HHmmss_fff", CultureInfo.InvariantCulture), Guid.NewGuid().ToString("N").Substring(0, 8))));

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(now.ToString("o", CultureInfo.InvariantCulture));
            if (additionalInformation != null)
                sb.AppendLine(additionalInformation);
            sb.AppendLine(exception.ToString());

            File.WriteAllText(file.FullName, sb.ToString());
            file.Refresh();
            return file;
        }
    }
}
