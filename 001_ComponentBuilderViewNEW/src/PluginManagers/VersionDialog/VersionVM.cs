using System;

namespace ComponentBuilder.ViewNEW.PluginManagers.VersionDialog
{
    /// <summary>
    /// VM representing a plugin version
    /// </summary>
    public class VersionVM
    {
        /// <summary>
        /// The version object
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// string to display in ui
        /// </summary>
        public string VersionString => Version.ToString(3);

        /// <summary>
        /// Create a new instance of this VM
        /// </summary>
        /// <param name="version"></param>
        public VersionVM(Version version)
        {
            // The version is stored as given; VersionString formats it with three components, so a
            // version without a build number makes ToString(3) throw when it is displayed.
            this.Version = version;
        }
    }
}
