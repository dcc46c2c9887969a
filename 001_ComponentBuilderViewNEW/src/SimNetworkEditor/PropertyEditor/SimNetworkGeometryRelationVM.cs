using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// Base class for SimGeometryRelationVM
    /// </summary>
    public class BaseSimGeometryRelationVM
    {
        /// <summary>
        /// Constructs a new instance of BaseSimGeometryRelationVM
        /// </summary>
        public BaseSimGeometryRelationVM()
        {

        }
    }

    /// <summary>
    /// VM for scenario when different relations are selected
    /// </summary>
    public class DifferentRelationsVM : BaseSimGeometryRelationVM
    {
        /// <summary>
        /// Constructs a new instance of DifferentRelationsVM
        /// </summary>
        public DifferentRelationsVM() : base(){}
    }
    /// <summary>
    /// Class for the display of the relation between Geometries and Sim networkelements 
    /// <para/>
    /// Instance of SimGeometryRelationVM represents an intersection between a Geometry and a BaseSimNetworkElement 
    /// </summary>
    public class SimGeometryRelationVM : BaseSimGeometryRelationVM
    {
        /// <summary>
        /// Gets the GeometricReference of the relation
        /// </summary>
        public GeometricReference GeoReference { get; }
        /// <summary>
        /// Gets the Geometry of the relation
        /// </summary>
        public BaseGeometry Geometry { get; }
        /// <summary>
        /// Gets the MainWindow of the relation
        /// </summary>
        public MainWindowVM MainWindowVM { get; }
        /// <summary>
        /// Gets the String for the display
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Reads the geometry name on each access. No change notification is raised when it
                // changes.
                return Geometry.Name;
            }
        }
        /// <summary>
        /// Constructs a new instance of SimGeometryRelationVM
        /// </summary>
        /// <param name="geometry">geometry Geometry of the relation</param>
        /// <param name="mainWindow">mainWindow MainWindow of the relation</param>
        /// <param name="geoReference">geoReference GeometricReference of the relation</param>
        public SimGeometryRelationVM(BaseGeometry geometry, MainWindowVM mainWindow, GeometricReference geoReference)
        {
            GeoReference = geoReference;
            Geometry = geometry;
            MainWindowVM = mainWindow;
            // The jump command can always execute.
            JumpToGeometryCommand = new LCommand(x => OnJumpToGeometryCommand(), x => true);
        }
        /// <summary>
        /// Gets command of the jump when selecting a geometry
        /// </summary>
        public ICommand JumpToGeometryCommand { get; }

        /// <summary>
        /// Opens the referenced file in a viewer only when its file id resolves to a resource file
        /// entry. The geometry is then selected by file id and geometry id in either case.
        /// </summary>
        private void OnJumpToGeometryCommand()
        {
            var gViewerService = MainWindowVM.ServiceProvider.GetService<IGeometryViewerService>();
            var geomRes = MainWindowVM.ProjectData.AssetManager.GetResource(this.GeoReference.FileId) as SIMULTAN.Data.Assets.ResourceFileEntry;
            if (geomRes != null)
            {
                var viewer = gViewerService.Open(geomRes, OpenMode.OpenNew, MainWindowVM.ProjectData);
                // Open may return null, so focus is only requested when a viewer comes back.
                viewer?.Focus();
            }
            gViewerService.Select(new List<(int fileId, ulong geometryId)>() { (this.GeoReference.FileId, this.GeoReference.GeometryId) }, false);
        }
    }
}
