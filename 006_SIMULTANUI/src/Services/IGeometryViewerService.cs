using SIMULTAN.Data.Assets;
using SIMULTAN.Projects;
using System.Collections.Generic;
using System.ComponentModel;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// How <see cref="IGeometryViewerService"/> opens a geometry file, and how it checks whether a file is open
    /// </summary>
    public enum OpenMode
    {
        /// <summary>
        /// Opens the file, or brings its window forward when it is open already
        /// </summary>
        Default,
        /// <summary>
        /// Opens the file in a window of its own
        /// </summary>
        OpenNew,
        /// <summary>
        /// Opens the file for viewing only
        /// </summary>
        OpenReadOnly,
        /// <summary>
        /// Opens the file in a single window
        /// </summary>
        SingleInstance,
        /// <summary>
        /// Selects the window that shows the file, or opens one
        /// </summary>
        SelectOpenInstance,
        /// <summary>
        /// A file counts as open when a window was opened for it
        /// </summary>
        CompareResource,
        /// <summary>
        /// A file counts as open when a window was opened for it, or when a window shows it as linked model
        /// </summary>
        CompareModelAndKey,
    }

    /// <summary>
    /// Handler of the opening of a geometry viewer
    /// </summary>
    /// <param name="instance">The opened viewer</param>
    public delegate void GeometryViewerOpenedEventHandler(IGeometryViewerInstance instance);

    /// <summary>
    /// A geometry viewer window
    /// </summary>
    public interface IGeometryViewerInstance
    {
        /// <summary>
        /// Brings the window forward and activates it
        /// </summary>
        void Focus();

        /// <summary>
        /// Selects geometries in the viewer
        /// </summary>
        /// <param name="geometries">The geometries: the key of the geometry file and the id of the geometry in it</param>
        /// <param name="clearSelection">True to clear the selection first</param>
        void Select(IEnumerable<(int, ulong)> geometries, bool clearSelection = false);
    }

    /// <summary>
    /// Opens geometry files of the project in geometry viewers
    /// </summary>
    public interface IGeometryViewerService
    {
        /// <summary>
        /// Returns whether a geometry file is shown in a viewer
        /// </summary>
        /// <param name="resource">The geometry file</param>
        /// <param name="mode">How to check (<see cref="OpenMode.CompareResource"/> or <see cref="OpenMode.CompareModelAndKey"/>)</param>
        /// <returns>True when the file is shown</returns>
        bool IsOpen(ResourceFileEntry resource, OpenMode mode = OpenMode.CompareResource);

        /// <summary>
        /// Opens a geometry file in a viewer
        /// </summary>
        /// <param name="resource">The geometry file</param>
        /// <param name="mode">How to open it</param>
        /// <param name="projectData">The data of the project the file belongs to</param>
        /// <returns>The viewer, or null when it could not be opened</returns>
        IGeometryViewerInstance Open(ResourceFileEntry resource, OpenMode mode, ProjectData projectData);

        /// <summary>
        /// Closes all viewers. Stops at the first viewer that refuses to close
        /// </summary>
        /// <param name="e">Set to cancelled when a viewer refused to close</param>
        /// <returns>True when all viewers were closed</returns>
        bool CloseAll(CancelEventArgs e);

        /// <summary>
        /// Resets the settings of the geometry viewers
        /// </summary>
        /// <param name="includeDisplaySettings">True to reset the display settings</param>
        /// <param name="includeVisualisations">True to reset the layout of the visualisations</param>
        void ResetSettings(bool includeDisplaySettings, bool includeVisualisations);

        /// <summary>
        /// Selects geometries in the open viewers
        /// </summary>
        /// <param name="geometries">The geometries: the key of the geometry file and the id of the geometry in it</param>
        /// <param name="clearSelection">True to clear the selection first</param>
        void Select(IEnumerable<(int, ulong)> geometries, bool clearSelection = false);
    }
}
