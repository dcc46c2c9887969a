using System;
using System.IO;

namespace SIMULTAN.AutoUpdate.DataTransferLibrary
{
    /// <summary>
    /// A plugin, or a plugin another plugin depends on, with its version and the directory it is installed in
    /// </summary>
    public class PluginDepencencyInfo
    {
        /// <summary>
        /// The plugin's id (its update name, which is also the name of its installation directory)
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// The plugin's version, or for a dependency the lowest version needed
        /// </summary>
        public Version Version { get; set; }
        /// <summary>
        /// The directory the plugin is installed in, null for a dependency
        /// </summary>
        public DirectoryInfo Directory { get; set; }
    }
}
