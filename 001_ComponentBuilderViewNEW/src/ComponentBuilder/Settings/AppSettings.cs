/*
 * Holds the Component Builder's user settings as one shared instance that binds to the UI and
 * raises change events. The instance is created once in a static initializer, and its constructor
 * fills every value through LoadDefault. Several properties store nothing here: they read and
 * write static state of DebuggingManager and ScrollOnDragBehaviour, and the gesture properties are
 * static. A later LoadDefault call on any instance therefore also resets those shared values. Only
 * the two Excel override properties raise PropertyChanged.
 */
using SIMULTAN.UI;
using BruTile;
using SIMULTAN.Plugins;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Debugging;
using SIMULTAN.UI.Gestures;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using SIMULTAN.UI.Controls.Behaviours;
using System.Diagnostics;

namespace ComponentBuilder.Settings
{
    public class AppSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Built during static initialization, so its defaults, including the theme, are applied
        /// the first time AppSettings is touched.
        /// </summary>
        private static AppSettings instance = new AppSettings();
        public static AppSettings Instance { get { return instance; } }
        private bool overrideExcelResults = true;
        private UITheme theme;
        private bool overrideExcelFiles;




        #region Window

        /// <summary>
        /// What PropertyEditorSortMode the user used last
        /// </summary>
        public PropertyEditorSortMode PropertySortMode { get; set; }

        public Rect MainWindowPositionSize { get; set; }

        public bool MainWindowIsMaximized { get; set; }

        #endregion

        #region General

        public Version Version { get; set; }

        public bool ShowTermsDialog { get; set; }

        #region Theming

        /// <summary>
        /// The setter applies the theme only when the new value differs from the current one, so
        /// assigning the same theme again does not call Apply again.
        /// </summary>
        public UITheme Theme
        {
            get { return theme; }
            set
            {
                if (theme != value)
                {
                    theme = value;
                    theme.Apply();
                }
            }
        }

        #endregion

        #region Debug

        /// <summary>
        /// Indicates wether debug informations should be displayed or not
        /// </summary>
        public bool ShowDebugInfo
        {
            // Kept by DebuggingManager rather than in a field, so the value is shared with every
            // other user of that manager.
            get { return DebuggingManager.Instance.ShowDebugInfo; }
            set { DebuggingManager.Instance.ShowDebugInfo = value; }
        }
        /// <summary>
        /// Writes straight to the static ScrollOnDragBehaviour.Speed, so the change reaches every
        /// scroll-on-drag behaviour at once; the comparison skips writing an unchanged value.
        /// </summary>
        public double DragScrollSpeed
        {
            get { return ScrollOnDragBehaviour.Speed; }
            set { if (ScrollOnDragBehaviour.Speed != value) { ScrollOnDragBehaviour.Speed = value; } }
        }

        /// <summary>
        /// Like DragScrollSpeed, this forwards to the static ScrollOnDragBehaviour.Range.
        /// </summary>
        public double DragScrollArea
        {
            get { return ScrollOnDragBehaviour.Range; }
            set { if (ScrollOnDragBehaviour.Range != value) { ScrollOnDragBehaviour.Range = value; } }
        }


        #region Reset

        /// <summary>
        /// Indicates wether custom dockuments and tools should be pulled back in after next start
        /// </summary>
        public bool ResetLayout { get; set; }
        /// <summary>
        /// Indicates wether the settings file should be deleted after the next start of the Application.
        /// </summary>
        public bool ResetSettings { get; set; }
        /// <summary>
        /// Indicates wether the stored credentials file should be deleted after the next start of the Application.
        /// </summary>
        public bool ClearCredentials { get; set; }

        #endregion

        #endregion

        #endregion

        #region RecentProjects

        /// <summary>
        /// The setter is private and LoadDefault replaces the collection, so bindings made to an
        /// earlier collection keep seeing the old one.
        /// </summary>
        public ObservableCollection<RecentFileInfo> RecentProjects { get; private set; }

        /// <summary>
        /// A fixed limit of 20; it cannot be changed at run time.
        /// </summary>
        public int MaxRecentProjectCount { get { return 20; } }

        #endregion

        #region Docking

        /// <summary>
        /// Joins the roaming ApplicationData folder with "/Simultan/", for example
        /// "&lt;AppData&gt;/Simultan/".
        /// </summary>
        public string SettingsDirectory
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Simultan/"; }
        }

        /// <summary>
        /// Appends "/componentbuilder.xml" to SettingsDirectory, and a new FileInfo is built on
        /// every read.
        /// </summary>
        public FileInfo DockingLayoutFile
        {
            get { return new FileInfo(SettingsDirectory + "/componentbuilder.xml"); }
        }

        #endregion

        #region Credentials

        public Dictionary<string, StoredCredential> StoredCredentials { get; private set; }

        #endregion

        /// <summary>
        /// Maps an outer string key to a dictionary of string settings, and LoadDefault replaces it
        /// with an empty one.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> PluginSettings { get; private set; }

        /// <summary>
        /// System.Text.Encoding.Unicode is UTF-16 little-endian.
        /// </summary>
        public Encoding Encoding { get { return System.Text.Encoding.Unicode; } }

        #region Update

        public string UpdateServiceUri { get; set; }

        public string UpdateServiceBranch { get; set; }

        #endregion

        #region Elevation

        /// <summary>
        /// The address of the elevation service, given to <see cref="ViewNEW.Services.GeolandElevationProvider.API_URL_FORMAT"/>
        /// at start; empty keeps the provider's own address
        /// </summary>
        public string ElevationServiceUrlFormat { get; set; }

        #endregion

        /// <summary>
        /// LoadDefault does not touch these two plugin lists, so they keep their contents across a
        /// reset.
        /// </summary>
        public ObservableCollection<FileInfo> DisabledPlugins { get; } = new ObservableCollection<FileInfo>();
        public List<string> InstalledPlugins { get; } = new List<string>();

        #region Gestures

        /// <summary>
        /// These gestures are static, so they are shared by all AppSettings instances and are
        /// overwritten by every LoadDefault call.
        /// </summary>
        public static InputGesture CopyGesture { get; set; }
        public static InputGesture CutGesture { get; set; }
        public static InputGesture PasteGesture { get; set; }
        public static InputGesture SaveGesture { get; set; }
        public static InputGesture DeleteGesture { get; set; }

        #endregion

        public double StrokeThickness { get; set; }

        /// <summary>
        /// Raises PropertyChanged only when the value really changes.
        /// </summary>
        public bool OverrideExcelResults
        {
            get { return overrideExcelResults; }
            set
            {
                if (overrideExcelResults != value)
                {
                    overrideExcelResults = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool OverrideExcelFiles
        {
            get { return overrideExcelFiles; }
            set
            {
                if (overrideExcelFiles != value)
                {
                    overrideExcelFiles = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Loads the defaults straight away, so no property is left unset after construction.
        /// </summary>
        public AppSettings()
        {
            LoadDefault();
        }

        /// <summary>
        /// Resets the settings to their defaults and replaces the collections with empty ones.
        /// Because some values are shared, the static gestures, the debug flag and the theme are
        /// reset for the whole application too.
        /// </summary>
        public void LoadDefault()
        {
            RecentProjects = new ObservableCollection<RecentFileInfo>();
            StoredCredentials = new Dictionary<string, StoredCredential>();
            PluginSettings = new Dictionary<string, Dictionary<string, string>>();
            MainWindowIsMaximized = false;
            // Reads as left 100, top 100, width 1280 and height 768.
            this.MainWindowPositionSize = new Rect(100, 100, 1280, 768);
            this.ShowTermsDialog = true;
            this.Version = new Version(0, 0, 0, 0);
            this.PropertySortMode = PropertyEditorSortMode.SortByPriority;
            this.Theme = UITheme.Generic;

            this.ResetLayout = false;
            this.ResetSettings = false;
            this.ClearCredentials = false;
            this.ShowDebugInfo = false;
            // Set through the property, so PropertyChanged fires if the value was false.
            this.OverrideExcelResults = true;
            // Sets the field directly, so no PropertyChanged is raised for OverrideExcelFiles.
            this.overrideExcelFiles = false;

            this.StrokeThickness = 10;

            // Each default gesture is parsed from its invariant key-binding string in
            // SIMULTAN.Lang.
            AppSettings.CopyGesture = CustomGestureConverter.FromInvariantString(SIMULTAN.Lang.CM_DEFAULT_KEYBINDING_COPY);
            AppSettings.PasteGesture = CustomGestureConverter.FromInvariantString(SIMULTAN.Lang.CM_DEFAULT_KEYBINDING_PASTE);
            AppSettings.SaveGesture = CustomGestureConverter.FromInvariantString(SIMULTAN.Lang.CM_DEFAULT_KEYBINDING_SAVE);
            AppSettings.CutGesture = CustomGestureConverter.FromInvariantString(SIMULTAN.Lang.CM_DEFAULT_KEYBINDING_CUT);
            AppSettings.DeleteGesture = CustomGestureConverter.FromInvariantString(SIMULTAN.Lang.CM_DEFAULT_KEYBINDING_DELETE);

            this.UpdateServiceUri = "https://update-server.example/SimultanServiceV2//";
            this.UpdateServiceBranch = "stable";
            // An empty string here keeps the elevation provider's built-in address.
            this.ElevationServiceUrlFormat = string.Empty;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this method with
        /// no argument.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
