using SIMULTAN.Utils;
using System;
using Xunit;

namespace SIMULTAN.Tests.Plugins
{
    /// <summary>
    /// The version dialogs of the plugin manager select the installed version among the server's three-part versions
    /// by comparing GetVersion(3) of the running version
    /// </summary>
    public class VersionCompareTests
    {
        [Fact]
        public void GetVersionThreePartsMatchesServerVersion()
        {
            Assert.Equal(new Version(1, 2, 3), new Version(1, 2, 3, 4).GetVersion(3));
            // A version without build part still compares: the missing part counts as 0
            Assert.Equal(new Version(1, 2, 0), new Version(1, 2).GetVersion(3));
        }
    }
}
