/*
 * Maps AppSettings to and from an XML document whose root has one child element per setting, named
 * after the property. Load finds the user file through UserSettingsFile, handles the reset request
 * on the raw XML before anything is applied, then hands the root to Read. Read overwrites only the
 * values whose elements are present, and replaces a whole collection only when its container
 * element is present. Save builds the complete element tree from the current values, creates the
 * directory if needed and writes the file indented in the settings' encoding. Numbers, dates and
 * rectangles are written and parsed with the invariant culture, so a saved file reads back to the
 * same values on any machine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

namespace ComponentBuilder.Settings
{
    /// <summary>
    /// Reads and writes the <see cref="AppSettings"/> as XML. The defaults shipped beside the executable
    /// (defaultsettings.xml) are read first, then the settings of the user (<see cref="AppSettings.SettingsDirectory"/>),
    /// into the same instance: only the values a file holds are set
    /// </summary>
    public static class AppSettingsIO
    {
        #region Element names

        /// <summary>
        /// Collection entries use these fixed names, while each scalar setting is an element named
        /// through nameof of its property, so renaming a property changes the file format and an
        /// older file loses that value silently.
        /// </summary>
        private const string RootElement = "AppSettings";
        private const string RecentProjectElement = "RecentProject";
        private const string StoredCredentialElement = "StoredCredential";
        private const string PluginElement = "Plugin";
        private const string SettingElement = "Setting";
        private const string FileAttribute = "File";
        private const string LastAccessAttribute = "LastAccess";
        private const string IdAttribute = "Id";
        private const string PasswordHashAttribute = "PasswordHash";
        private const string EncryptionKeyAttribute = "EncryptionKey";
        private const string NameAttribute = "Name";
        private const string KeyAttribute = "Key";
        private const string ValueAttribute = "Value";

        #endregion

        /// <summary>
        /// The settings file of the user
        /// </summary>
        /// <param name="settings">The settings</param>
        /// <returns>The file settings.xml in the <see cref="AppSettings.SettingsDirectory"/></returns>
        public static FileInfo UserSettingsFile(AppSettings settings)
        {
            // The path is built from SettingsDirectory at each call, so changing that directory
            // moves both Load and Save to a different file.
            return new FileInfo(Path.Combine(settings.SettingsDirectory, "settings.xml"));
        }

        #region Load

        /// <summary>
        /// Loads the settings of the user. When they ask for a reset (<see cref="AppSettings.ResetSettings"/>), the file is
        /// deleted and nothing is read from it. When they ask to clear the credentials (<see cref="AppSettings.ClearCredentials"/>),
        /// the stored credentials are dropped. A layout reset (<see cref="AppSettings.ResetLayout"/>) was done at the last close,
        /// so it is cleared
        /// </summary>
        /// <param name="settings">The settings receiving the values</param>
        public static void Load(AppSettings settings)
        {
            // A missing user file is not an error: the values already in settings, such as the
            // shipped defaults, stay as they are.
            var file = UserSettingsFile(settings);
            if (!file.Exists)
                return;

            // XDocument.Load throws on malformed XML, and nothing here catches it, so the
            // exception reaches the caller of Load.
            XElement root = XDocument.Load(file.FullName).Root;
            // ReadBool returns null when the element is absent, hence the comparison with true;
            // the check runs before Read so that none of the user's values are applied when a
            // reset was requested.
            if (ReadBool(root, nameof(AppSettings.ResetSettings)) == true)
            {
                file.Delete();
                return;
            }

            // Read also takes ResetLayout from the file; forcing it back to false afterwards makes
            // a stored true act once, because the next Save writes false.
            Read(settings, root);
            settings.ResetLayout = false;

            // This runs after Read because Read has just filled StoredCredentials from the file;
            // clearing the flag too means the next Save keeps neither the credentials nor the
            // request.
            if (settings.ClearCredentials)
            {
                settings.StoredCredentials.Clear();
                settings.ClearCredentials = false;
            }
        }

        /// <summary>
        /// Loads settings from a file. Values the file does not hold keep their current value
        /// </summary>
        /// <param name="settings">The settings receiving the values</param>
        /// <param name="file">The settings file</param>
        /// <exception cref="FileNotFoundException">Thrown when the file does not exist</exception>
        public static void Load(AppSettings settings, FileInfo file)
        {
            // Unlike Load(AppSettings), this overload applies no reset and no credential or layout
            // handling: it only reads.
            if (!file.Exists)
                throw new FileNotFoundException("The settings file does not exist", file.FullName);

            Read(settings, XDocument.Load(file.FullName).Root);
        }

        private static void Read(AppSettings settings, XElement root)
        {
            // A present element that cannot be parsed makes Rect.Parse, bool.Parse, double.Parse
            // or Version.Parse throw, which stops Read partway and leaves the values read before
            // it already set.
            var rect = root.Element(nameof(AppSettings.MainWindowPositionSize));
            if (rect != null)
                settings.MainWindowPositionSize = Rect.Parse(rect.Value);
            // The null-coalescing fallback keeps the current value when the element is missing;
            // every other scalar read below uses the same pattern.
            settings.MainWindowIsMaximized = ReadBool(root, nameof(AppSettings.MainWindowIsMaximized)) ?? settings.MainWindowIsMaximized;

            // Enum.Parse is case-sensitive and throws on an unknown name; Save writes the enum
            // member name, so a file written by Save parses back.
            var sortMode = root.Element(nameof(AppSettings.PropertySortMode));
            if (sortMode != null)
                settings.PropertySortMode = ParseEnum(sortMode.Value, settings.PropertySortMode);

            // Save writes this element only when Version is not null, so a file without it keeps
            // the current Version.
            var version = root.Element(nameof(AppSettings.Version));
            if (version != null)
                settings.Version = Version.Parse(version.Value);
            settings.ShowTermsDialog = ReadBool(root, nameof(AppSettings.ShowTermsDialog)) ?? settings.ShowTermsDialog;
            settings.ShowDebugInfo = ReadBool(root, nameof(AppSettings.ShowDebugInfo)) ?? settings.ShowDebugInfo;
            settings.DragScrollSpeed = ReadDouble(root, nameof(AppSettings.DragScrollSpeed)) ?? settings.DragScrollSpeed;
            settings.DragScrollArea = ReadDouble(root, nameof(AppSettings.DragScrollArea)) ?? settings.DragScrollArea;
            settings.ResetLayout = ReadBool(root, nameof(AppSettings.ResetLayout)) ?? settings.ResetLayout;
            settings.ResetSettings = ReadBool(root, nameof(AppSettings.ResetSettings)) ?? settings.ResetSettings;
            settings.ClearCredentials = ReadBool(root, nameof(AppSettings.ClearCredentials)) ?? settings.ClearCredentials;
            settings.StrokeThickness = ReadDouble(root, nameof(AppSettings.StrokeThickness)) ?? settings.StrokeThickness;
            settings.OverrideExcelResults = ReadBool(root, nameof(AppSettings.OverrideExcelResults)) ?? settings.OverrideExcelResults;
            settings.OverrideExcelFiles = ReadBool(root, nameof(AppSettings.OverrideExcelFiles)) ?? settings.OverrideExcelFiles;

            // Strings are taken verbatim, so an empty element sets an empty string rather than
            // null.
            var updateUri = root.Element(nameof(AppSettings.UpdateServiceUri));
            if (updateUri != null)
                settings.UpdateServiceUri = updateUri.Value;
            var updateBranch = root.Element(nameof(AppSettings.UpdateServiceBranch));
            if (updateBranch != null)
                settings.UpdateServiceBranch = updateBranch.Value;
            var elevationUrl = root.Element(nameof(AppSettings.ElevationServiceUrlFormat));
            if (elevationUrl != null)
                settings.ElevationServiceUrlFormat = elevationUrl.Value;

            // Presence of a container element replaces the whole collection, even when it has no
            // children: an empty RecentProjects element in the user file removes every entry the
            // defaults supplied. Save writes every container element, so each collection in a
            // saved file replaces the one already loaded.
            var recentProjects = root.Element(nameof(AppSettings.RecentProjects));
            if (recentProjects != null)
            {
                settings.RecentProjects.Clear();
                // RoundtripKind together with the "o" format used by Save keeps the DateTimeKind,
                // so a local time written with its offset reads back as local and a UTC time
                // ending in Z reads back as UTC.
                foreach (var recent in recentProjects.Elements(RecentProjectElement))
                    settings.RecentProjects.Add(new RecentFileInfo(new FileInfo((string)recent.Attribute(FileAttribute)),
                        DateTime.Parse((string)recent.Attribute(LastAccessAttribute), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)));
            }

            // Entries are keyed by the File attribute through the indexer, so a repeated key keeps
            // the last entry. Save writes a null hash or key as an empty Base64 string, which
            // comes back as an empty array, not null.
            var credentials = root.Element(nameof(AppSettings.StoredCredentials));
            if (credentials != null)
            {
                settings.StoredCredentials.Clear();
                foreach (var credential in credentials.Elements(StoredCredentialElement))
                    settings.StoredCredentials[(string)credential.Attribute(FileAttribute)] = new StoredCredential(
                        Guid.Parse((string)credential.Attribute(IdAttribute)),
                        Convert.FromBase64String((string)credential.Attribute(PasswordHashAttribute)),
                        Convert.FromBase64String((string)credential.Attribute(EncryptionKeyAttribute)));
            }

            // A repeated plugin Name keeps the last entry, but a repeated setting Key within one
            // plugin makes ToDictionary throw. Save writes null values as empty strings, so they
            // come back as "".
            var pluginSettings = root.Element(nameof(AppSettings.PluginSettings));
            if (pluginSettings != null)
            {
                settings.PluginSettings.Clear();
                foreach (var plugin in pluginSettings.Elements(PluginElement))
                    settings.PluginSettings[(string)plugin.Attribute(NameAttribute)] = plugin.Elements(SettingElement)
                        .ToDictionary(x => (string)x.Attribute(KeyAttribute), x => (string)x.Attribute(ValueAttribute));
            }

            // Each disabled plugin is stored as the full path text of its file.
            var disabledPlugins = root.Element(nameof(AppSettings.DisabledPlugins));
            if (disabledPlugins != null)
            {
                settings.DisabledPlugins.Clear();
                foreach (var plugin in disabledPlugins.Elements(PluginElement))
                    settings.DisabledPlugins.Add(new FileInfo(plugin.Value));
            }

            // Installed plugin names are element text, added in file order.
            var installedPlugins = root.Element(nameof(AppSettings.InstalledPlugins));
            if (installedPlugins != null)
            {
                settings.InstalledPlugins.Clear();
                settings.InstalledPlugins.AddRange(installedPlugins.Elements(PluginElement).Select(x => x.Value));
            }
        }

        /// <summary>
        /// Returns null for a missing element so callers can fall back to the current value.
        /// bool.Parse ignores case and surrounding white space, so the "true" and "false" that
        /// XElement writes for bools parse back.
        /// </summary>
        private static bool? ReadBool(XElement root, string name)
        {
            var element = root.Element(name);
            if (element == null)
                return null;
            return bool.Parse(element.Value);
        }

        private static T ParseEnum<T>(string text, T current)
        {
            return (T)Enum.Parse(typeof(T), text);
        }

        /// <summary>
        /// Uses the invariant culture to match how XElement writes doubles: 1.5 is saved as "1.5"
        /// and reads back as 1.5 even where the system decimal separator is a comma.
        /// </summary>
        private static double? ReadDouble(XElement root, string name)
        {
            var element = root.Element(name);
            if (element == null)
                return null;
            return double.Parse(element.Value, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the settings of the user (creates the <see cref="AppSettings.SettingsDirectory"/> when needed)
        /// </summary>
        /// <param name="settings">The settings</param>
        public static void Save(AppSettings settings)
        {
            Save(settings, UserSettingsFile(settings));
        }

        /// <summary>
        /// Saves the settings to a file, in the <see cref="AppSettings.Encoding"/>
        /// </summary>
        /// <param name="settings">The settings</param>
        /// <param name="file">The settings file</param>
        public static void Save(AppSettings settings, FileInfo file)
        {
            // XElement formats bool and double content in invariant form, which ReadBool and
            // ReadDouble expect. A null child, here the Version element when Version is null, is
            // skipped, so the file simply has no such element.
            var root = new XElement(RootElement,
                new XElement(nameof(AppSettings.MainWindowPositionSize), settings.MainWindowPositionSize.ToString(CultureInfo.InvariantCulture)),
                new XElement(nameof(AppSettings.MainWindowIsMaximized), settings.MainWindowIsMaximized),
                new XElement(nameof(AppSettings.PropertySortMode), settings.PropertySortMode),
                settings.Version != null ? new XElement(nameof(AppSettings.Version), settings.Version) : null,
                new XElement(nameof(AppSettings.ShowTermsDialog), settings.ShowTermsDialog),
                new XElement(nameof(AppSettings.ShowDebugInfo), settings.ShowDebugInfo),
                new XElement(nameof(AppSettings.DragScrollSpeed), settings.DragScrollSpeed),
                new XElement(nameof(AppSettings.DragScrollArea), settings.DragScrollArea),
                new XElement(nameof(AppSettings.ResetLayout), settings.ResetLayout),
                new XElement(nameof(AppSettings.ResetSettings), settings.ResetSettings),
                new XElement(nameof(AppSettings.ClearCredentials), settings.ClearCredentials),
                new XElement(nameof(AppSettings.StrokeThickness), settings.StrokeThickness),
                new XElement(nameof(AppSettings.OverrideExcelResults), settings.OverrideExcelResults),
                new XElement(nameof(AppSettings.OverrideExcelFiles), settings.OverrideExcelFiles),
                new XElement(nameof(AppSettings.UpdateServiceUri), settings.UpdateServiceUri),
                new XElement(nameof(AppSettings.UpdateServiceBranch), settings.UpdateServiceBranch),
                new XElement(nameof(AppSettings.ElevationServiceUrlFormat), settings.ElevationServiceUrlFormat),
                new XElement(nameof(AppSettings.RecentProjects), settings.RecentProjects.Select(x =>
                    new XElement(RecentProjectElement,
                        new XAttribute(FileAttribute, x.File.FullName),
                        new XAttribute(LastAccessAttribute, x.LastAccess.ToString("o", CultureInfo.InvariantCulture))))),
                new XElement(nameof(AppSettings.StoredCredentials), settings.StoredCredentials.Select(x =>
                    new XElement(StoredCredentialElement,
                        new XAttribute(FileAttribute, x.Key),
                        new XAttribute(IdAttribute, x.Value.Id),
                        new XAttribute(PasswordHashAttribute, Convert.ToBase64String(x.Value.PasswordHash ?? new byte[0])),
                        new XAttribute(EncryptionKeyAttribute, Convert.ToBase64String(x.Value.EncryptionKey ?? new byte[0]))))),
                new XElement(nameof(AppSettings.PluginSettings), settings.PluginSettings.Select(x =>
                    new XElement(PluginElement, new XAttribute(NameAttribute, x.Key), x.Value.Select(s =>
                        new XElement(SettingElement, new XAttribute(KeyAttribute, s.Key), new XAttribute(ValueAttribute, s.Value ?? string.Empty)))))),
                new XElement(nameof(AppSettings.DisabledPlugins), settings.DisabledPlugins.Select(x => new XElement(PluginElement, x.FullName))),
                new XElement(nameof(AppSettings.InstalledPlugins), settings.InstalledPlugins.Select(x => new XElement(PluginElement, x)))
                );

            // Creating the directory first is needed because XmlWriter.Create does not create
            // missing folders and throws instead.
            if (!file.Directory.Exists)
                file.Directory.Create();

            // The using block flushes and closes the file; the encoding set here decides both the
            // bytes written and the encoding named in the XML declaration.
            using (var writer = XmlWriter.Create(file.FullName, new XmlWriterSettings() { Encoding = settings.Encoding, Indent = true }))
            {
                new XDocument(root).Save(writer);
            }
        }

        #endregion
    }
}
