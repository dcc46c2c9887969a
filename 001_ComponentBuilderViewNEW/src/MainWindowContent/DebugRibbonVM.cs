/*
 * Backs the debug ribbon: each command that the constructor assigns wraps one private handler in
 * an `LCommand` that has no can-execute condition. The handlers work on the main window's project
 * or open helper windows. They add 25 demo components with a "joint" slot, force a garbage
 * collection, open the XAML preview and resource list windows, and format a DXF file chosen by the
 * user. One handler builds a grid-shaped geometry model for memory profiling and saves it into a
 * new project resource. The only shared state is the main window view model and the service
 * provider passed to the constructor.
 */
using System.Diagnostics;
using System.Windows.Input;
using ComponentBuilder.ViewNEW.XamlImageViewer;
using SIMULTAN.UI.Services;
using SIMULTAN.Data.Assets;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.Projects;
using System.IO;
using ComponentBuilder.ViewNEW.MainWindowContent.ImportValues;
using ComponentBuilder.ViewNEW.MainWindowContent.Debugging;
using System;
using System.Collections.Generic;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI;
using SIMULTAN.Data.Taxonomy;
using System.ComponentModel;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.MainWindowContent
{
    public class DebugRibbonVM
    {
        private MainWindowVM mainWindowVM;
        private IServicesProvider serviceProvider;

                        
        public ICommand GCCleanupCommand { get; }
                        
        public ICommand ExportListOfAllComponentsCommand { get; }
                        
        public ICommand ExportListOfAllValuesCommand { get; }

                        
        public ICommand PreviewXamlCommand { get; }
                        
        public ICommand GenRootComponentsCommand { get; }

                        
        public ICommand FormatDXFCommand { get; }
        public ICommand GenerateMemoryProfileData { get; }
        public ICommand OpenResourceListCommand { get; }

                        
        public ICommand DebugCommand { get; }

        public DebugRibbonVM(MainWindowVM mainWindowVM, IServicesProvider serviceProvider)
        {
            this.mainWindowVM = mainWindowVM;
            this.serviceProvider = serviceProvider;

            this.GCCleanupCommand = new LCommand(x => this.OnGCCleanupCommand());
            this.PreviewXamlCommand = new LCommand(x => this.OnPreviewXamlCommand());
            this.GenRootComponentsCommand = new LCommand(x => this.OnGenRootComponents());
            
            this.FormatDXFCommand = new LCommand((x) => this.OnFormatDXF());
            this.GenerateMemoryProfileData = new LCommand(x => this.OnGenerateMemoryProfileData());
            
            this.OpenResourceListCommand = new LCommand(x => this.OnOpenResourceList());

            this.DebugCommand = new LCommand(x=>this.OnDebugCommand());

        }

        /// <summary>
        /// Adds components "DemoComponent 0" through "DemoComponent 24" to the project. Each
        /// component is placed in the collection first, then gets a slot pointing to the default
        /// "joint" entry from the project's taxonomies, then its name.
        /// </summary>
        private void OnGenRootComponents()
        {
            Stopwatch timer = new Stopwatch();
            timer.Start();
            for(int i = 0; i < 25; i++)
            {
                var comp = new SimComponent();
                this.mainWindowVM.ProjectData.Components.Add(comp);
                var defComponent = SimDefaultSlotKeys.GetDefaultSlot(mainWindowVM.ProjectData.Taxonomies, "joint");
                comp.Slots.Add(new SimTaxonomyEntryReference(defComponent));
                comp.Name = string.Format("DemoComponent {0}", i);

            }
            timer.Stop();
        }

        private void OnGCCleanupCommand()
        {
            // Collect runs before waiting on finalizers, and objects freed by those finalizers can
            // only be reclaimed by a later collection.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        private void OnPreviewXamlCommand()
        {
            var xamlWindow = new XamlImageViewerWindow(new XamlImageViewerVM(this.serviceProvider));
            xamlWindow.Show();
        }

        /// <summary>
        /// Flips the flag on the underlying component of every selected list entry, so selected
        /// entries with mixed values stay mixed.
        /// </summary>
        private void OnToggleAutomaticallyGenerated()
        {
            foreach (var comp in this.mainWindowVM.ComponentListVM.SelectedComponents)
            {
                comp.Component.IsAutomaticallyGenerated = !comp.Component.IsAutomaticallyGenerated;
            }
        }
                                
        private void OnFormatDXF()
        {
            // Returns null when the dialog is cancelled, and in that case nothing is formatted.
            FileInfo file = this.serviceProvider.GetService<IOpenFileService>().OpenFile("Select DXF File", "(*.*)|*.*");
            if(file!=null)
                DXFFormatter.Format(file);
        }
        private void OnGenerateMemoryProfileData()
        {
            int floors = 5;
            int lengths = 10;
            int depths = 5;

            var project = mainWindowVM.CurrentProject;
            if (project != null)
            {
                // Creates an empty geometry resource called "MemoryProfiling" in the project's
                // unpack folder; the model is loaded from it, filled and saved back into it.
                ResourceFileEntry profileResourceEntry = project.AddEmptyGeometryResource(project.ProjectUnpackFolder, "MemoryProfiling", "{0} ({1})", project.AllProjectDataManagers.DispatcherTimerFactory);
                List<SimGeoIOError> errors = new List<SimGeoIOError>();
                GeometryModel model = SimGeoIO.Load(profileResourceEntry, project.AllProjectDataManagers, errors);
                // Registered with the project's geometry models while it is built, and removed
                // again once it has been saved.
                project.AllProjectDataManagers.GeometryModels.AddGeometryModel(model);

                // Drops the first layer of the loaded model before the floor layers are added.
                model.Geometry.Layers.RemoveAt(0);

                // Runs `depths + 1` = 6 times; iteration j creates layer "Floor j" at y = j * 5.
                for (int j = 0; j < depths + 1; j++)
                {
                    var layer = new Layer(model.Geometry, $"Floor {j}");
                    model.Geometry.Layers.Add(layer);

                    // Grid of (`lengths` + 1) × (`floors` + 1) = 11 × 6 = 66 vertices at x = l *
                    // 10 and z = h * 10, so l=3, h=2, j=1 gives (30, 5, 20).
                    var frmVert = new Vertex[lengths + 1, floors + 1];
                    for (int l = 0; l < lengths +1; l++)
                    {
                        for (int h = 0; h < floors + 1; h++)
                        {
                            frmVert[l, h] = new Vertex(layer, $"Vertex {j}-{l}-{h}", new SimPoint3D(l * 10, j*5, h*10));
                        }
                    }
                    // One edge per adjacent vertex pair along the length axis: 10 × 6 = 60 edges,
                    // each joining [l, h] to [l + 1, h].
                    var frmEdge = new Edge[lengths, floors + 1];
                    for (int l = 0; l < lengths; l++)
                    {
                        for (int h = 0; h < floors + 1; h++)
                        {
                            frmEdge[l, h] = new Edge(layer, $"Edge {j}-{l}-{h}", new Vertex[] { frmVert[l, h], frmVert[l + 1, h] });
                        }
                    }

                    var frmEdge2 = new Edge[lengths + 1, floors];
                    for (int l = 0; l < lengths + 1; l++)
                    {
                        
                    }
                }
                // Writes the finished model as plaintext into the new resource, and then
                // unregisters it from the project.
                SimGeoIO.Save(model, profileResourceEntry, SimGeoIO.WriteMode.Plaintext);
                project.AllProjectDataManagers.GeometryModels.RemoveGeometryModel(model);
            }
        }

        private void OnOpenResourceList()
        {
            var window = new XamlResourceListWindow(new XamlResourceListVM());
            window.Show();
        }

        private void OnDebugCommand()
        {
        }
    }
}
