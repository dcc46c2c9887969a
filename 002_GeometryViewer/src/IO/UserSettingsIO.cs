using GeometryViewer.Model;
using SIMULTAN.Data.Geometry;
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace GeometryViewer.IO
{
    /// <summary>
    /// Loads and saves the user settings of the geometry viewer and the file of its docking layout.
    /// Both files are stored in the application data folder of the user
    /// </summary>
    public static class UserSettingsIO
    {
        private const string SettingsFileName = "GeometryViewerSettings.xml";
        private const string LayoutFileName = "GeometryViewerLayout.xml";
        private const string RootElement = "Settings";
        private const string GeometrySettingsElement = "GeometrySettings";
        private const string UserSettingsElement = "UserSettings";

        /// <summary>
        /// The folder containing the settings files
        /// </summary>
        public static DirectoryInfo SettingsDirectory
        {
            get
            {
                return new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GeometryViewer"));
            }
        }

        /// <summary>
        /// The file containing the user settings
        /// </summary>
        public static FileInfo SettingsFile => new FileInfo(Path.Combine(SettingsDirectory.FullName, SettingsFileName));

        /// <summary>
        /// The file containing the docking layout of the viewer window
        /// </summary>
        public static FileInfo LayoutFile => new FileInfo(Path.Combine(SettingsDirectory.FullName, LayoutFileName));

        /// <summary>
        /// True when the layout has been reset. The current layout is then not saved when the window closes
        /// </summary>
        public static bool ResetLayout { get; set; } = false;

        /// <summary>
        /// True when the settings have been reset. The current settings are then not saved when the window closes
        /// </summary>
        public static bool ResetSettings { get; set; } = false;

        /// <summary>
        /// Loads the settings from the settings file. Missing files and unknown or invalid entries are ignored,
        /// so the affected settings keep their current values
        /// </summary>
        /// <param name="geometrySettings">The geometry settings to load into</param>
        /// <param name="userSettings">The user settings to load into</param>
        public static void Load(GeometrySettings geometrySettings, UserSettings userSettings)
        {
            var file = SettingsFile;
            if (!file.Exists)
                return;

            XDocument document;
            try
            {
                document = XDocument.Load(file.FullName);
            }
            catch (Exception)
            {
                return;
            }

            ReadProperties(document.Root?.Element(GeometrySettingsElement), geometrySettings);
            ReadProperties(document.Root?.Element(UserSettingsElement), userSettings);
        }

        /// <summary>
        /// Saves the settings into the settings file
        /// </summary>
        /// <param name="geometrySettings">The geometry settings</param>
        /// <param name="userSettings">The user settings</param>
        public static void Save(GeometrySettings geometrySettings, UserSettings userSettings)
        {
            var document = new XDocument(new XElement(RootElement,
                WriteProperties(GeometrySettingsElement, geometrySettings),
                WriteProperties(UserSettingsElement, userSettings)));

            Directory.CreateDirectory(SettingsDirectory.FullName);
            document.Save(SettingsFile.FullName);
        }

        /// <summary>
        /// Deletes the settings file, so that the next start uses the default settings
        /// </summary>
        /// <param name="geometrySettings">The geometry settings whose file is deleted</param>
        public static void Delete(GeometrySettings geometrySettings)
        {
            var file = SettingsFile;
            if (file.Exists)
                file.Delete();
        }

        /// <summary>
        /// The public instance properties which can be written and read as text
        /// </summary>
        private static PropertyInfo[] StoredProperties(object settings)
        {
            return settings.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.CanRead && x.CanWrite && x.GetIndexParameters().Length == 0)
                .Where(x =>
                {
                    var converter = TypeDescriptor.GetConverter(x.PropertyType);
                    return converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string));
                })
                .ToArray();
        }

        private static XElement WriteProperties(string elementName, object settings)
        {
            var element = new XElement(elementName);
            foreach (var property in StoredProperties(settings))
            {
                var converter = TypeDescriptor.GetConverter(property.PropertyType);
                var value = converter.ConvertToString(null, CultureInfo.InvariantCulture, property.GetValue(settings));
                element.Add(new XElement(property.Name, value));
            }
            return element;
        }

        private static void ReadProperties(XElement element, object settings)
        {
            if (element == null)
                return;

            foreach (var property in StoredProperties(settings))
            {
                var valueElement = element.Element(property.Name);
                if (valueElement == null)
                    continue;

                try
                {
                    var converter = TypeDescriptor.GetConverter(property.PropertyType);
                    property.SetValue(settings, converter.ConvertFromString(null, CultureInfo.InvariantCulture, valueElement.Value));
                }
                catch (Exception)
                {
                    // An invalid entry keeps the current value
                }
            }
        }
    }
}
