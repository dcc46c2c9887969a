/*
 * Component list VM built from a project's own component and user managers, titled with the
 * project name. It also provides a content id derived from the project's GlobalID.
 */
using System;
using System.Collections.ObjectModel;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.Components
{
    public class ReadOnlyComponentListVM
        : ComponentListVM
    {
        public ReadOnlyComponentListVM(HierarchicalProject project, MainWindowVM mainWindowVM, IServicesProvider serviceProvider, ObservableCollection<SimComponent> rootComponents = null, bool showProperties = true, SIMULTAN.UI.Filters.IFilter<Type> generationFilter = null)
            : base(project, project.AllProjectDataManagers.Components, project.AllProjectDataManagers.UsersManager, mainWindowVM, serviceProvider, true, rootComponents, showProperties, generationFilter)
        {
            // The title is a localized format string filled with the project name.
            this.Title = string.Format(Lang.CM_COMPONENTLIST_TITLE_WITH_PROJECT, project.Name);
        }

        public static string GetContentId(HierarchicalProject project)
        {
            if (project == null) { return null; }
            // The id depends only on GlobalID, so one project always maps to the same id. A null
            // project gives a null id.
            return $"ReadonlyComponentList{project.GlobalID.ToString("N")}";
        }
    }

}
