/*
 * Bundles what plugins get from the host: the service provider, main window, its ribbon, extended
 * project data and the current project. CurrentProject follows the main window view model, because
 * the constructor subscribes to that view model's ProjectChanged event and copies its project into
 * the setter, which raises this class's own ProjectChanged.
 */
using Fluent;
using SIMULTAN;
using SIMULTAN.Plugins;
using SIMULTAN.Projects;
using SIMULTAN.Utils;
using System;
using System.Windows;

namespace ComponentBuilder.ViewNEW.PluginManagers
{
    public class PluginData : IPluginData
    {
        public IServicesProvider ServiceProvider { get; }

        public HierarchicalProject CurrentProject
        {
            get => this.currentProject;

            set
            {
                this.currentProject = value;
                this.ProjectChanged?.Invoke(this, new EventArgs());
            }
        }

        public ExtendedProjectData ProjectData { get; }

        public Window MainWindow { get; }

        public Ribbon Ribbon { get; }

        public event EventHandler ProjectChanged;
        private HierarchicalProject currentProject;

        private GeometryViewerPluginData geometryViewerPluginData = new GeometryViewerPluginData();
        public ISimGeometryViewerPluginData GeometryViewerPluginData { get => geometryViewerPluginData; }

        /// <summary>
        /// Requires the window's DataContext to be a MainWindowVM, since the direct cast in this
        /// constructor throws otherwise.
        /// </summary>
        public PluginData(IServicesProvider serviceProvider, MainWindow mainWindow, HierarchicalProject project, ExtendedProjectData projectData)
        {
            this.ServiceProvider = serviceProvider;
            this.MainWindow = mainWindow;
            // The setter raises ProjectChanged here, but no handler can be attached yet during
            // construction, so the invoke does nothing.
            this.CurrentProject = project;
            this.ProjectData = projectData;

            // Ribbon is null if the window has no element named PART_Ribbon or that element is not
            // a Ribbon.
            this.Ribbon = this.MainWindow.FindName("PART_Ribbon") as Ribbon;

            ((MainWindowContent.MainWindowVM)((FrameworkElement)mainWindow).DataContext).ProjectChanged += MainWindowVM_ProjectChanged;
        }

        /// <summary>
        /// Handlers see ProjectChanged twice per window change: once from the CurrentProject setter
        /// and once from the explicit invoke below.
        /// </summary>
        private void MainWindowVM_ProjectChanged(object sender, EventArgs e)
        {
            this.CurrentProject = ((MainWindowContent.MainWindowVM)sender).CurrentProject;
            this.ProjectChanged?.Invoke(this, new EventArgs());
        }
    }
}
