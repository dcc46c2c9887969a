/*
 * Tests the CopyToAsync extension that takes a buffer size and a progress sink. The copy must
 * match byte for byte, progress must be reported as a running total, and a read-only target must
 * be refused.
 */
using SIMULTAN.AutoUpdate.Client;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace SIMULTAN.Tests.AutoUpdate
{
    public class StreamExtensionsTests
    {
        /// <summary>
        /// Keeps every reported value in arrival order, so the whole sequence can be compared.
        /// </summary>
        private class ListProgress : IProgress<long>
        {
            public List<long> Values { get; } = new List<long>();
            public void Report(long value) { Values.Add(value); }
        }

        [Fact]
        public async Task CopyToAsyncCopiesAllBytesAndReportsRunningTotal()
        {
            var data = new byte[250];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)i;
            var progress = new ListProgress();

            using (var source = new MemoryStream(data))
            using (var target = new MemoryStream())
            {
                // 250 bytes through a 100-byte buffer make chunks of 100, 100 and 50, which are
                // reported as the totals 100, 200 and 250.
                await source.CopyToAsync(target, 100, progress);

                Assert.Equal(data, target.ToArray());
                Assert.Equal(new long[] { 100, 200, 250 }, progress.Values);
            }
        }

        [Fact]
        public async Task CopyToAsyncRejectsUnwritableTarget()
        {
            using (var source = new MemoryStream(new byte[1]))
            using (var target = new MemoryStream(new byte[1], false))
            {
                await Assert.ThrowsAsync<ArgumentException>(() => source.CopyToAsync(target, 10, null));
            }
        }
    }
}
