using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.AutoUpdate;
using ComponentBuilder.ViewNEW.Components;
using ComponentBuilder.ViewNEW.ExcelTools;
using ComponentBuilder.ViewNEW.JSONExportRibbon;
using ComponentBuilder.ViewNEW.NetworkList;
using ComponentBuilder.ViewNEW.Options;
using ComponentBuilder.ViewNEW.Parameters;
using ComponentBuilder.ViewNEW.PluginManagers;
using ComponentBuilder.ViewNEW.ProjectExplorer;
using ComponentBuilder.ViewNEW.PropertyEditor;
using ComponentBuilder.ViewNEW.Taxonomies;
using ComponentBuilder.ViewNEW.Users;
using ComponentBuilder.ViewNEW.ValueFields;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using SitePlanner.ValueMapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Lang = SIMULTAN.Lang;

namespace ComponentBuilder.ViewNEW.MainWindowContent
{
    /// <summary>
    /// View model of the main window. Holds the open project, creates the view models of the docked widgets and of the
    /// project commands (new, open, save, close) and opens the startup file
    /// </summary>
    public class MainWindowVM : ViewModelBase, IAssetManagerService
    {
        #region Properties

        /// <summary>
        /// The services of the application
        /// </summary>
        public IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// The data managers the projects are loaded into
        /// </summary>
        public ExtendedProjectData ProjectData { get; }

        /// <summary>
        /// The main window
        /// </summary>
        public Window Window { get; set; }

        /// <summary>
        /// The open project, null when no project is open. Setting it raises <see cref="ProjectChanged"/>
        /// </summary>
        public HierarchicalProject CurrentProject
        {
            get { return this.currentProject; }
            set
            {
                if (this.currentProject != value)
                {
                    this.currentProject = value;
                    NotifyPropertyChanged(nameof(CurrentProject));
                    NotifyPropertyChanged(nameof(IsProjectOpen));
                    this.ProjectChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private HierarchicalProject currentProject = null;

        /// <summary>
        /// The file of the open project (an entry of <see cref="AppSettings.RecentProjects"/>), null when no project is open
        /// </summary>
        public RecentFileInfo CurrentProjectFile
        {
            get { return this.currentProjectFile; }
            set
            {
                this.currentProjectFile = value;
                NotifyPropertyChanged(nameof(CurrentProjectFile));
            }
        }
        private RecentFileInfo currentProjectFile = null;

        /// <summary>
        /// True while a project is open
        /// </summary>
        public bool IsProjectOpen
        {
            get { return this.currentProject != null; }
        }

        /// <summary>
        /// True while a project is being opened (the window shows the loading dialog)
        /// </summary>
        public bool IsLoading
        {
            get { return this.isLoading; }
            set
            {
                if (this.isLoading != value)
                {
                    this.isLoading = value;
                    NotifyPropertyChanged(nameof(IsLoading));
                }
            }
        }
        private bool isLoading = false;

        /// <summary>
        /// True while the main window closes
        /// </summary>
        public bool IsClosing { get; private set; } = false;

        /// <summary>
        /// The project file given on the command line, opened by <see cref="LoadStartupFile"/>. Null when none was given
        /// </summary>
        public string StartupFile { get; set; }

        /// <summary>
        /// True when <see cref="CheckForUpdates"/> found a newer version of the application or of an installed plugin
        /// </summary>
        public bool UpdatesAvailable { get; private set; } = false;

        /// <summary>
        /// The flow network editor windows that are open, by their network
        /// </summary>
        public static Dictionary<SimFlowNetwork, Window> OpenNetworkEditors { get; } = new Dictionary<SimFlowNetwork, Window>();

        #endregion

        #region Widgets

        /// <summary>
        /// The documents of the docking manager
        /// </summary>
        public ObservableCollection<BaseDockWidgetVM> Documents { get; } = new ObservableCollection<BaseDockWidgetVM>();

        /// <summary>
        /// The tool panes of the docking manager
        /// </summary>
        public ObservableCollection<BaseDockWidgetVM> Anchorables { get; } = new ObservableCollection<BaseDockWidgetVM>();

        /// <summary>
        /// The component list of the open project
        /// </summary>
        public ComponentListVM ComponentListVM { get; }

        /// <summary>
        /// The project explorer
        /// </summary>
        public ProjectExplorerVM ProjectExplorerVM { get; }

        /// <summary>
        /// The list of the flow networks
        /// </summary>
        public NetworkListVM NetworkListVM { get; }

        /// <summary>
        /// The list of the value fields
        /// </summary>
        public ValueFieldListVM ValueFieldListVM { get; }

        /// <summary>
        /// The list of the parameter record
        /// </summary>
        public ParameterListVM ParameterListVM { get; }

        /// <summary>
        /// The property editor
        /// </summary>
        public PropertyEditorVM PropertyEditorVM { get; }

        /// <summary>
        /// The value mapping tool
        /// </summary>
        public ValueMappingToolVM ValueMappingToolVM { get; }

        /// <summary>
        /// The taxonomy editor of the open project
        /// </summary>
        public TaxonomyEditorWidgetVM TaxonomyEditorVM { get; }

        /// <summary>
        /// The list of the users of the open project
        /// </summary>
        public UserListVM UserListVM { get; }

        /// <summary>
        /// The user who is logged in to the open project, null when no project is open
        /// </summary>
        public SimUser CurrentUserVM
        {
            get { return this.ProjectData.UsersManager.CurrentUser; }
        }

        #endregion

        #region Project commands

        /// <summary>
        /// Opens projects (open command, recent projects)
        /// </summary>
        public OpenProjectVM OpenProjectVM { get; }

        /// <summary>
        /// Closes the open project
        /// </summary>
        public CloseProjectVM CloseProjectVM { get; }

        /// <summary>
        /// Saves the open project and creates new projects
        /// </summary>
        public SaveProjectVM SaveProjectVM { get; }

        /// <summary>
        /// The data mapping tools of the open project (ribbon group: add, edit, execute tools)
        /// </summary>
        public DataMappingToolsRibbonVM DataMappingToolsRibbonVM { get; }

        /// <summary>
        /// Exports the open project or its networks to JSON and XMI (ribbon group)
        /// </summary>
        public JSONExportRibbonVM JSONExportRibbonVM { get; }

        /// <summary>
        /// Opens the plugin manager
        /// </summary>
        public ICommand OpenPluginManagerCommand { get; }

        /// <summary>
        /// Opens the options
        /// </summary>
        public ICommand OpenOptionsCommand { get; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a project has been opened or closed (<see cref="CurrentProject"/> changed)
        /// </summary>
        public event EventHandler ProjectChanged;

        /// <summary>
        /// Raised when a widget asks for the focus (its <see cref="BaseDockWidgetVM.IsFocused"/> became True)
        /// </summary>
        public event EventHandler<BaseDockWidgetVM> FocusChanged;

        #endregion

        /// <summary>
        /// Creates a new <see cref="MainWindowVM"/>
        /// </summary>
        /// <param name="projectData">The data managers the projects are loaded into</param>
        /// <param name="serviceProvider">The services of the application</param>
        public MainWindowVM(ExtendedProjectData projectData, IServicesProvider serviceProvider)
        {
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            if (serviceProvider == null)
                throw new ArgumentNullException(nameof(serviceProvider));

            this.ProjectData = projectData;
            this.ServiceProvider = serviceProvider;

            this.Documents.CollectionChanged += Widgets_CollectionChanged;
            this.Anchorables.CollectionChanged += Widgets_CollectionChanged;

            this.OpenProjectVM = new OpenProjectVM(this, projectData, serviceProvider);
            this.CloseProjectVM = new CloseProjectVM(this, projectData);
            this.SaveProjectVM = new SaveProjectVM(this, projectData, serviceProvider);
            this.DataMappingToolsRibbonVM = new DataMappingToolsRibbonVM(projectData.DataMappingTools, this, serviceProvider);
            this.JSONExportRibbonVM = new JSONExportRibbonVM(this, serviceProvider);

            this.ComponentListVM = new ComponentListVM(projectData.Components, projectData.UsersManager, this, serviceProvider);
            this.ProjectExplorerVM = new ProjectExplorerVM(this, serviceProvider);
            this.NetworkListVM = new NetworkListVM(this, serviceProvider);
            this.ValueFieldListVM = new ValueFieldListVM(projectData.ValueManager, this, serviceProvider);
            this.ParameterListVM = new ParameterListVM(this, serviceProvider);
            this.PropertyEditorVM = new PropertyEditorVM(serviceProvider);
            this.ValueMappingToolVM = new ValueMappingToolVM(serviceProvider);
            this.TaxonomyEditorVM = new TaxonomyEditorWidgetVM(projectData.Taxonomies, this, serviceProvider);
            this.UserListVM = new UserListVM(projectData.UsersManager, projectData, this, serviceProvider);

            this.Documents.Add(this.ComponentListVM);
            this.Anchorables.Add(this.ProjectExplorerVM);
            this.Anchorables.Add(this.NetworkListVM);
            this.Anchorables.Add(this.ValueFieldListVM);
            this.Anchorables.Add(this.ParameterListVM);
            this.Anchorables.Add(this.PropertyEditorVM);
            this.Anchorables.Add(this.ValueMappingToolVM);
            this.Anchorables.Add(this.TaxonomyEditorVM);
            this.Anchorables.Add(this.UserListVM);

            this.OpenPluginManagerCommand = new LCommand(x => OnOpenPluginManagerCommand());
            this.OpenOptionsCommand = new LCommand(x => OnOpenOptionsCommand());

            this.ProjectChanged += (s, e) => NotifyPropertyChanged(nameof(CurrentUserVM));
        }

        #region Widgets

        private void Widgets_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (BaseDockWidgetVM widget in e.OldItems)
                    widget.PropertyChanged -= Widget_PropertyChanged;
            }
            if (e.NewItems != null)
            {
                foreach (BaseDockWidgetVM widget in e.NewItems)
                    widget.PropertyChanged += Widget_PropertyChanged;
            }
        }

        private void Widget_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var widget = (BaseDockWidgetVM)sender;
            if (e.PropertyName == nameof(BaseDockWidgetVM.IsFocused) && widget.IsFocused)
                this.FocusChanged?.Invoke(this, widget);
            // A closed document leaves the docking manager; closed tool panes stay
            else if (e.PropertyName == nameof(BaseDockWidgetVM.IsClosed) && widget.IsClosed && this.Documents.Contains(widget))
                this.Documents.Remove(widget);
        }

        #endregion

        #region Startup, Updates, Closing

        /// <summary>
        /// Opens the <see cref="StartupFile"/>, when one has been given
        /// </summary>
        public void LoadStartupFile()
        {
            if (this.StartupFile == null)
                return;

            var file = new FileInfo(this.StartupFile);
            if (file.Exists)
                this.OpenProjectVM.OpenProject(new RecentFileInfo(file, DateTime.Now));
            else
                this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(Lang.CM_STARTUP_FILE_NOT_FOUND,
                    Lang.CM_STARTUP_FILE_NOT_FOUND_TITLE, MessageType.Warning);
        }

        /// <summary>
        /// Asks the update server whether updates are available (<see cref="UpdatesAvailable"/>). Skipped when the
        /// application has been started with -noupdate
        /// </summary>
        public void CheckForUpdates()
        {
            if (Environment.GetCommandLineArgs().Skip(1).Any(x => x.ToLower() == "-noupdate"))
                this.UpdatesAvailable = false;
            else
                this.UpdatesAvailable = Updater.UpdatesAvailable();
            NotifyPropertyChanged(nameof(UpdatesAvailable));
        }

        /// <summary>
        /// Called when the main window is about to close: asks whether unsaved changes should be saved and closes the project
        /// </summary>
        /// <returns>True when the window may close, False when the user cancelled or the project could not be closed</returns>
        public bool OnClosing()
        {
            if (this.IsProjectOpen && this.CurrentProject.ContainsUnsavedChanges)
            {
                var result = this.ServiceProvider.GetService<IMessageService>().ShowMessage(Lang.CM_DO_YOU_WANT_TO_SAVE,
                    MessageBoxButton.YesNoCancel, MessageBoxResult.Cancel, Lang.CM_DO_YOU_WANT_TO_SAVE_TITLE, MessageType.Question);
                if (result == MessageBoxResult.Cancel)
                    return false;
                if (result == MessageBoxResult.Yes)
                    this.SaveProjectVM.Save();
            }

            this.IsClosing = true;
            if (!this.CloseProjectVM.CloseProject())
            {
                this.IsClosing = false;
                return false;
            }
            return true;
        }

        private void OnOpenPluginManagerCommand()
        {
            var window = new DTWindow()
            {
                Owner = this.Window,
                Title = Lang.CM_PLUGINMANAGER_TITLE,
                Content = new PluginManagerVM(this.ServiceProvider),
            };
            window.ShowDialog();
        }

        private void OnOpenOptionsCommand()
        {
            var window = new OptionsWindow(new OptionsWindowVM(this.ServiceProvider))
            {
                Owner = this.Window,
            };
            window.ShowWindowDialog();
        }

        #endregion

        #region IAssetManagerService

        /// <summary>
        /// The id of the open project, <see cref="Guid.Empty"/> when no project is open
        /// </summary>
        public Guid CurrentProjectGuid
        {
            get { return this.IsProjectOpen ? this.CurrentProject.GlobalID : Guid.Empty; }
        }

        /// <summary>
        /// Returns the asset manager of the open project or of one of its child projects
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <returns>The asset manager of the project, null when no open project has this id</returns>
        public AssetManager GetAssetManager(Guid projectId)
        {
            var project = FindProject(this.CurrentProject, projectId);
            return project?.AllProjectDataManagers.AssetManager;
        }

        private static HierarchicalProject FindProject(HierarchicalProject project, Guid projectId)
        {
            if (project == null || project.GlobalID == projectId)
                return project;
            return project.Children.Select(x => FindProject(x, projectId)).FirstOrDefault(x => x != null);
        }

        #endregion
    }
}
