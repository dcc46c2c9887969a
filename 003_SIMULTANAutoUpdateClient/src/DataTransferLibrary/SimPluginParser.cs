// The plugin spec file (*.simpluginspec) lies in the plugin's installation directory, beside its assemblies.
// It is plain text, one "<id> <version>" a line, the two parted by white space:
//   the first line names the plugin itself: its id (its update name, also the name of its installation directory)
//   and its version;
//   every further line names a plugin it depends on and the lowest version of it that is needed.
// Empty lines are skipped. Example:
//   Demo 1.2.0
//   DemoBase 1.0.0
//
// A plugin archive (*.simplugin, a zip) is named "<id>_<version>.simplugin", e.g. "Demo_1.2.0.simplugin";
// the version may be left out ("Demo.simplugin").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SIMULTAN.AutoUpdate.DataTransferLibrary
{
    /// <summary>
    /// Reads plugin spec files and plugin archive names
    /// </summary>
    public static class SimPluginParser
    {
        /// <summary>
        /// Reads a plugin spec file
        /// </summary>
        /// <param name="specFile">The spec file</param>
        /// <returns>The plugin (without directory) and the plugins it depends on with their lowest versions</returns>
        /// <exception cref="FormatException">When the file names no plugin or a line is not "&lt;id&gt; &lt;version&gt;"</exception>
        public static (PluginDepencencyInfo plugin, List<PluginDepencencyInfo> dependencies) ParseSpec(FileInfo specFile)
        {
            var entries = File.ReadAllLines(specFile.FullName)
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => ParseSpecLine(x, specFile))
                .ToList();

            if (entries.Count == 0)
                throw new FormatException(string.Format("The plugin spec {0} names no plugin", specFile.FullName));

            return (entries[0], entries.Skip(1).ToList());
        }

        /// <summary>
        /// Reads the plugin id and version from the name of a plugin archive
        /// </summary>
        /// <param name="archiveName">The file name of the archive, e.g. "Demo_1.2.0.simplugin"</param>
        /// <returns>The plugin id and its version, null when the name holds none</returns>
        public static (string name, Version version) ParsePluginArchiveName(string archiveName)
        {
            var stem = Path.GetFileNameWithoutExtension(archiveName);
            var separator = stem.LastIndexOf('_');

            if (separator > 0 && Version.TryParse(stem.Substring(separator + 1), out var version))
                return (stem.Substring(0, separator), version);

            return (stem, null);
        }

        private static PluginDepencencyInfo ParseSpecLine(string line, FileInfo specFile)
        {
            var parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2 || !Version.TryParse(parts[1], out var version))
                throw new FormatException(string.Format("The line \"{0}\" of the plugin spec {1} is not \"<id> <version>\"", line, specFile.FullName));

            return new PluginDepencencyInfo { Id = parts[0], Version = version };
        }
    }
}
