using SIMULTAN.UI.Localize;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Resources;

namespace SIMULTAN.Plugins
{
    /// <summary>
    /// Meta data of a plugin
    /// </summary>
    public class PluginMetaData
    {
        /// <summary>
        /// The name of the plugin
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// A description of the plugin
        /// </summary>
        public string Description { get; }
        /// <summary>
        /// The author of the plugin
        /// </summary>
        public string Author { get; }

        /// <summary>
        /// The key of the icon of the plugin (use <see cref="PluginDisplayControl.TryFindResource"/> with the key to obtain the actual icon)
        /// </summary>
        public string ImageKey { get; }

        /// <summary>
        /// Name of the plugin on the update server
        /// </summary>
        public string UpdateName { get; }

        /// <summary>
        /// The version of the plugin
        /// </summary>
        public Version Version { get; }

        /// <summary>
        /// Links, that belong to this plugin
        /// </summary>
        public List<(string Title, string Uri)> Links { get; }

        /// <summary>
        /// Private, so instances only come from FromPlugin. The links list is stored as given, not
        /// copied.
        /// </summary>
        private PluginMetaData(string name, string description, string author, string imageKey, string updateName, Version version, List<(string Title, string Uri)> links)
        {
            this.Name = name;
            this.Description = description;
            this.Author = author;

            this.ImageKey = imageKey;
            this.UpdateName = updateName;
            this.Version = version;
            this.Links = links;
        }

        /// <summary>
        /// Create <see cref="PluginMetaData"/> from a <see cref="ISimPlugin"/>.
        /// <para>
        /// This method looks at the following attributes and properties of the <paramref name="plugin"/>.
        /// </para>
        /// <para>
        /// Name:<br/>
        /// 1. <see cref="SimPluginDisplayNameAttribute"/><br/>
        /// 2. <see cref="FileVersionInfo.ProductName"/><br/>
        /// </para>
        /// <para>
        /// Description:<br/>
        /// 1. <see cref="SimPluginDescriptionAttribute"/><br/>
        /// 2. <see cref="FileVersionInfo.FileDescription"/>
        /// </para>
        /// <para>
        /// Author:<br/>
        /// 1. <see cref="SimPluginAuthorAttribute"/><br/>
        /// 2. <see cref="FileVersionInfo.CompanyName"/>
        /// </para>
        /// <para>
        /// ImageKey:<br/>
        /// 1. <see cref="SimPluginXamlIconAttribute"/>
        /// </para>
        /// <para>
        /// UpdateName:<br/>
        /// 1. <see cref="SimPluginUpdateNameAttribute"/>
        /// </para>
        /// <para>
        /// Version: <see cref="FileVersionInfo.FileVersion"/>
        /// </para>
        /// <para>
        /// Links: all <see cref="SimPluginLinkAttribute"/>
        /// </para>
        /// </summary>
        /// <param name="plugin">The plugin</param>
        /// <param name="pluginAssembly">A <see cref="Assembly"/> to look for resources</param>
        /// <returns>The meta data of the plugin</returns>
        public static PluginMetaData FromPlugin(ISimPlugin plugin, Assembly pluginAssembly)
        {
            // Attributes are read from the concrete plugin type, not from the assembly. The file
            // version info comes from the given assembly's file on disk, so that assembly needs a
            // non-empty Location.
            var plugin_type = plugin.GetType();
            var display_name_attrib = plugin_type.GetCustomAttribute<SimPluginDisplayNameAttribute>();
            var description_attrib = plugin_type.GetCustomAttribute<SimPluginDescriptionAttribute>();
            var author_attrib = plugin_type.GetCustomAttribute<SimPluginAuthorAttribute>();
            var xaml_icon_attrib = plugin_type.GetCustomAttribute<SimPluginXamlIconAttribute>();
            var update_name_attrib = plugin_type.GetCustomAttribute<SimPluginUpdateNameAttribute>();
            var file_version_info = FileVersionInfo.GetVersionInfo(pluginAssembly.Location);

            string name;
            if (display_name_attrib != null)
            {
                // The attribute text is first used as a localization key. If the lookup gives a
                // non-string or empty result, the literal attribute text is shown instead.
                name = LocalizationProvider.Instance.GetResource(display_name_attrib.Name) as string;
                if (string.IsNullOrEmpty(name))
                    name = display_name_attrib.Name;
            }
            else
                name = file_version_info.ProductName;

            string description;
            if (description_attrib != null)
            {
                description = LocalizationProvider.Instance.GetResource(description_attrib.Description) as string;
                if (string.IsNullOrEmpty(description))
                    description = description_attrib.Description;
            }
            else
                description = file_version_info.FileDescription;

            string author;
            if (author_attrib != null)
            {
                author = LocalizationProvider.Instance.GetResource(author_attrib.Name) as string;
                if (string.IsNullOrEmpty(author))
                    author = author_attrib.Name;
            }
            else
                author = file_version_info.CompanyName;

            // The icon key and update name have no fallback and stay null when their attribute is
            // absent.
            var image_key = xaml_icon_attrib?.Key;
            var update_name = update_name_attrib?.Name;

            if (!Version.TryParse(file_version_info.FileVersion, out Version version))
                version = new Version(0, 0, 0, 0);

            var links = new List<(string Title, string Uri)>();
            // One entry is added per link attribute. With none, Links is an empty list, never
            // null. Reflection does not guarantee attribute order, so the list order is not fixed.
            foreach (var link_attrib in plugin_type.GetCustomAttributes<SimPluginLinkAttribute>())
            {
                // Title and Uri are looked up separately, so a link can have a translated title
                // while its address stays literal, or the reverse.
                var title = LocalizationProvider.Instance.GetResource(link_attrib.Title) as string;
                if (string.IsNullOrEmpty(title))
                    title = link_attrib.Title;
                var uri = LocalizationProvider.Instance.GetResource(link_attrib.Uri) as string;
                if (string.IsNullOrEmpty(uri))
                    uri = link_attrib.Uri;
                links.Add((title, uri));
            }

            return new PluginMetaData(name, description, author, image_key, update_name, version, links);
        }
    }
}
