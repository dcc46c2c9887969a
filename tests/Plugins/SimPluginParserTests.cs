/*
 * Checks plugin spec parsing, where the first line names the plugin and each further line names a
 * dependency, and the splitting of a plugin archive name into id and version.
 */
using SIMULTAN.AutoUpdate.DataTransferLibrary;
using System;
using System.IO;
using Xunit;

namespace SIMULTAN.Tests.Plugins
{
    public class SimPluginParserTests
    {
        [Fact]
        public void ParseSpecReadsPluginAndDependencies()
        {
            var spec = new FileInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".simpluginspec"));
            // The blank line is skipped and the double space before the dependency version is
            // accepted.
            File.WriteAllText(spec.FullName, "Demo 1.2.0\n\nDemoBase  1.0.3\n");
            try
            {
                var (plugin, dependencies) = SimPluginParser.ParseSpec(spec);

                Assert.Equal(("Demo", new Version(1, 2, 0)), (plugin.Id, plugin.Version));
                Assert.Null(plugin.Directory);
                var dependency = Assert.Single(dependencies);
                Assert.Equal(("DemoBase", new Version(1, 0, 3)), (dependency.Id, dependency.Version));

                // A line without a version cannot be parsed.
                File.WriteAllText(spec.FullName, "Demo\n");
                Assert.Throws<FormatException>(() => SimPluginParser.ParseSpec(spec));
            }
            finally
            {
                spec.Delete();
            }
        }

        [Fact]
        public void ParsePluginArchiveNameSplitsAtLastUnderscore()
        {
            // Only the last underscore separates the version, so an id may contain underscores;
            // without a version part the whole name stays the id and the version is null.
            Assert.Equal(("Demo_Base", new Version(1, 2, 0)), SimPluginParser.ParsePluginArchiveName("Demo_Base_1.2.0.simplugin"));
            Assert.Equal(("Demo_Base", (Version)null), SimPluginParser.ParsePluginArchiveName("Demo_Base.simplugin"));
        }
    }
}
