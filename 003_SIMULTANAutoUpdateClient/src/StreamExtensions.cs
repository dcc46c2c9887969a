/*
 * Copies one stream into another in chunks, reporting the running byte total after each write. The
 * arguments are checked before anything is read, so a null, unreadable or unwritable stream fails
 * at once.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace SIMULTAN.AutoUpdate.Client
{
    public static class StreamExtensions
    {
        public static async Task CopyToAsync(this Stream source, Stream destination, int bufferSize, IProgress<long> progress = null)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (!source.CanRead)
                throw new ArgumentException("Has to be readable", "source");
            if (destination == null)
                throw new ArgumentNullException("destination");
            if (!destination.CanWrite)
                throw new ArgumentException("Has to be writable", "destination");
            if (bufferSize < 0)
                throw new ArgumentOutOfRangeException("bufferSize");

            var buffer = new byte[bufferSize];
            long totalBytesRead = 0;
            int bytesRead;
            // A read of 0 bytes ends the loop. Each report is the sum of the bytes actually read
            // so far, so with full 100 KB reads a 250 KB source reports 102400, 204800 and then
            // 256000.
            while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) != 0)
            {
                await destination.WriteAsync(buffer, 0, bytesRead).ConfigureAwait(false);
                totalBytesRead += bytesRead;
                if (progress != null)
                    progress.Report(totalBytesRead);
            }
        }
    }
}
