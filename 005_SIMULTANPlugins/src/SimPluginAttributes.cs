using System;
using System.Resources;

namespace SIMULTAN.Plugins
{
    /// <summary>
    /// The name of the author of the plugin
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SimPluginAuthorAttribute : Attribute
    {
        /// <summary>
        /// The author of the plugin
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Creates a new author attribute
        /// </summary>
        /// <param name="name">The author of the plugin</param>
        public SimPluginAuthorAttribute(string name) { this.Name = name; }
    }

    /// <summary>
    /// The description of the plugin
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SimPluginDescriptionAttribute : Attribute
    {
        /// <summary>
        /// The description of the plugin
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Creates a new description attribute
        /// </summary>
        /// <param name="description">A description of the plugin</param>
        public SimPluginDescriptionAttribute(string description) { this.Description = description; }
    }

    /// <summary>
    /// The display name of the plugin
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SimPluginDisplayNameAttribute : Attribute
    {
        /// <summary>
        /// The name of the plugin
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Creates a new display name attribute
        /// </summary>
        /// <param name="name">The name of the plugin</param>
        public SimPluginDisplayNameAttribute(string name) { this.Name = name; }
    }

    /// <summary>
    /// The name of the plugin on the SIMULTAN update server containing its available releases
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SimPluginUpdateNameAttribute : Attribute
    {
        /// <summary>
        /// The name of the plugin's release package on the update server
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Creates a new attribute
        /// </summary>
        /// <param name="name">The name of the plugin server</param>
        public SimPluginUpdateNameAttribute(string name) { this.Name = name; }
    }

    /// <summary>
    /// The XAML Icon (PathGeometry) of the plugin
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class SimPluginXamlIconAttribute : Attribute
    {
        /// <summary>
        /// The Key of the icon of the plugin (use <see cref="PluginDisplayControl.TryFindResource"/> with the key to obtain the actual icon)
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Creates a new icon attribute
        /// </summary>
        /// <param name="key"></param>
        public SimPluginXamlIconAttribute(string key) { this.Key = key; }
    }

    /// <summary>
    /// A URL linked to the plugin
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SimPluginLinkAttribute : Attribute
    {
        /// <summary>
        /// The title of the link
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// The URL (Uri)
        /// </summary>
        public string Uri { get; }

        /// <summary>
        /// Creates a new link attribute
        /// </summary>
        /// <param name="title">The title of the link</param>
        /// <param name="uri">The URL/URI</param>
        public SimPluginLinkAttribute(string title, string uri)
        {
            // Both values are kept exactly as written. FromPlugin treats each one as a possible
            // localization key and falls back to this raw text, so a literal title or address and
            // a resource key are both accepted.
            this.Title = title;
            // AllowMultiple is true here, so a plugin can declare several links. Each becomes its
            // own (Title, Uri) entry in PluginMetaData.Links.
            this.Uri = uri;
        }
    }

    /// <summary>
    /// The localization assembly of the plugin - used for multi-language support
    ///  <para>
    /// The LocalizationAssembly must have a corresponding resource file (extension .restext) <b>NOT</b> embedded in the assembly.<br/>
    /// <b>Also, the LocalizationAssembly must reference the resource in order to be compiled/copied to output!</b>
    /// </para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SimPluginLocalizationAssemblyAttribute : Attribute
    {
        /// <summary>
        /// The type of the LocalizationAssembly - a reference to <see cref="CommonLocalization"/>.
        /// <para>
        /// The LocalizationAssembly must have a corresponding resource file (extension .restext) <b>NOT</b> embedded in the assembly.<br/>
        /// <b>Also, the LocalizationAssembly must reference the resource in order to be compiled/copied to output!</b>
        /// </para>
        /// </summary>
        public Type LocalizationAssembly;

        /// <summary>
        /// Creates a new localization assembly attribute
        /// </summary>
        /// <param name="localizatonAssembly">The type of the localization assembly</param>
        public SimPluginLocalizationAssemblyAttribute(Type localizatonAssembly)
        {
            // Only the type is stored. Per the documented rule, its assembly must ship a .restext
            // resource file that is not embedded and is referenced so it gets copied to output.
            // AllowMultiple lets one plugin name several localization assemblies.
            LocalizationAssembly = localizatonAssembly;
        }
    }
}
