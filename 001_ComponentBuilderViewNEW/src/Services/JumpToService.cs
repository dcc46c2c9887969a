/*
 * Navigates to a component in a component list. It reuses an open list document for the
 * component's project or opens a read-only one, then expands the tree down to the component,
 * selects it and scrolls it into view.
 */
using ComponentBuilder.ViewNEW.Components;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Used to navigate to components
    /// </summary>
    public class JumpToService : IJumpToService
    {
        private MainWindowVM mainWindowVM;
        private IServicesProvider serviceProvider;


        /// <summary>
        /// Creates a new JumpToService
        /// </summary>
        /// <param name="mainWindowVM">The VM of the main window</param>
        /// <param name="serviceProvider">The servicesprovider</param>
        public JumpToService(MainWindowVM mainWindowVM, IServicesProvider serviceProvider)
        {
            this.mainWindowVM = mainWindowVM;
            this.serviceProvider = serviceProvider;
        }

        /// <inheritdoc/>
        public void JumpTo(SimComponent component)
        {
            HierarchicalProject project = component.Id.Location as HierarchicalProject;

            // Documents are matched by the component's Id.Location, so the first open component
            // list of that project is reused.
            ComponentListVM document = mainWindowVM.Documents
                 .FirstOrDefault(x => x is ComponentListVM && ((ComponentListVM)x).Project == component.Id.Location) as ComponentListVM;

            if (document == null)
            {
                string key = ReadOnlyComponentListVM.GetContentId(project);
                document = new ReadOnlyComponentListVM(project, mainWindowVM, serviceProvider);
                serviceProvider.GetService<IEditorWidgetService>().Open(key, document);
            }

            if (document != null)
            {
                var vmPath = document.GetVMHierarchy(component);

                // A null path leaves the document open but changes no expansion or selection.
                if (vmPath != null)
                {
                    document.DeselectAll();

                    // Stops one short of the end because the last entry is the component itself
                    // and the earlier ones are the entries above it. With a path of three entries,
                    // the first two are expanded and the third is selected.
                    for (int i = 0; i < vmPath.Count - 1; i++)
                    {
                        vmPath[i].IsExpanded = true;
                    }

                    document.IsActive = true;
                    document.IsFocused = true;
                    
                    vmPath[vmPath.Count - 1].IsSelected = true;
                    vmPath[vmPath.Count - 1].BringIntoView();
                }
            }
        }
    }
}
