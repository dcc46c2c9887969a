using System;

namespace ComponentBuilder.ViewNEW.Options.Environment
{
    /// <summary>
    /// ViewModel of a update version selection entry (<see cref="EnvironmentGeneralWidgetVM.SelectVersion"/>)
    /// </summary>
    public class UpdateVersionVM
    {
        /// <summary>
        /// Text to display
        /// </summary>
        public string Text { get; }
        /// <summary>
        /// The version to select
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="version">The version to select</param>
        /// <param name="isLatest">Indicates wheter this entry is the latest version (different text will be displayed)</param>
        public UpdateVersionVM(Version version, bool isLatest)
        {
            // Version must be non-null and define a build number, because ToString(3) throws
            // otherwise.
            Version = version;

            if (isLatest)
            {
                Text = string.Format(SIMULTAN.Lang.CM_OPT_VERSION_FORMAT_LATEST, version.ToString(3));
            }
            else
            {
                Text = string.Format(SIMULTAN.Lang.CM_OPT_VERSION_FORMAT, version.ToString(3));
            }
        }
    }
}
