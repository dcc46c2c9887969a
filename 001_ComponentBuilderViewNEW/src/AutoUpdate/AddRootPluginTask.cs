using System;

namespace ComponentBuilder.ViewNEW.AutoUpdate
{
    /// <summary>
    /// Lists a plugin the user has installed from the update server in <see cref="Settings.AppSettings.InstalledPlugins"/>,
    /// so that it is checked for updates. Dependencies installed with it are not listed
    /// </summary>
    public class AddRootPluginTask : IUpdaterTask
    {
        string pluginName;

        public AddRootPluginTask(string pluginName)
        {
            this.pluginName = pluginName;
        }

        public bool ContinueOnError => true;

        public bool Run(IProgress<(double progress, string message, bool forceRefresh)> progress)
        {
            if (!Settings.AppSettings.Instance.InstalledPlugins.Contains(pluginName))
                Settings.AppSettings.Instance.InstalledPlugins.Add(pluginName);
            progress.Report((100, string.Empty, false));
            return true;
        }
    }
}
