namespace ComponentBuilder.ViewNEW.PluginManagers
{
    /// <summary>
    /// Determines how a plugin is categorized when displayed
    /// in the list of installed plugins
    /// </summary>
    public enum PluginListGroupType
    {
        /// <summary>
        /// The plugin is an essential part of Sim CAD 
        /// and is neither removable nor deactivatable by the user
        /// </summary>
        Application,

        /// <summary>
        /// The plugin is an optional plugin directly depending on a plugin
        /// (de-)activation. The plugin has been installed directly
        /// </summary>
        InstalledPlugin,

        /// <summary>
        /// The plugin is an optional plugin dependency, 
        /// activation state is not determined directly by a user
        /// </summary>
        DependencyPlugin
    }
}
