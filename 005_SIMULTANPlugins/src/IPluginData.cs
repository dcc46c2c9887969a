using System;
using System.Windows;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using Fluent;
using SIMULTAN.Projects;

using SIMULTAN.Utils;

namespace SIMULTAN.Plugins
{
    /// <summary>
    /// A SIMULTAN plugin
    /// </summary>
    public interface ISimPlugin
    {
        /// <summary>
        /// Called when the plugin is loaded and initialized
        /// </summary>
        /// <param name="data">Plugin data</param>
        /// <returns>True, if the plugin was initialized successfully</returns>
        bool Initialize(IPluginData data);
    }

    /// <summary>
    /// Provides data to plugins
    /// </summary>
    public interface IPluginData
    {
        /// <summary>
        /// The current project
        /// </summary>
        HierarchicalProject CurrentProject { get; }

        /// <summary>
        /// The current project metadata
        /// </summary>
        ExtendedProjectData ProjectData { get; }

        /// <summary>
        /// The main window of the application
        /// </summary>
        Window MainWindow { get; }

        /// <summary>
        /// The ribbon
        /// </summary>
        Ribbon Ribbon { get; }

        /// <summary>
        /// Called when the project data changes
        /// <para>
        /// This method currently only marks that the project was changed.
        /// This method is really just a stub as this information can also be queried through <see cref="CurrentProject"/>/<see cref="ProjectData"/>.
        /// </para>
        /// </summary>
        event EventHandler ProjectChanged;

        /// <summary>
        /// Service provider depending on the current selection in the Explorer
        /// </summary>
        IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// Provides access to the GeometryViewer
        /// </summary>
        ISimGeometryViewerPluginData GeometryViewerPluginData { get; }
    }

    /// <summary>
    /// Provides access to the GeometryViewer
    /// </summary>
    public interface ISimGeometryViewerPluginData
    {
        /// <summary>
        /// A list of active geometry importers
        /// </summary>
        System.Collections.Generic.List<ISimGeometryImporter> Importer { get; }

        /// <summary>
        /// A list of active geometry exporters
        /// </summary>
        System.Collections.Generic.List<ISimGeometryExporter> Exporter { get; }
    }
}
