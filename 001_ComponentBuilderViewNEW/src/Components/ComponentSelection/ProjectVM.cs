/*
 * Wraps a hierarchical project for tree display, building a child view model for every sub-project
 * recursively once in the constructor and exposing that list as the tree's Children.
 */
using SIMULTAN.Projects;
using SIMULTAN.UI.Controls;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.ComponentSelection
{
    public class ProjectVM : BaseTreeViewItemVM
    {
        public HierarchicalProject Project { get; }

        public string Name => Project.Name;

        public List<ProjectVM> ChildProjects { get; }
        public override System.Collections.IEnumerable Children => ChildProjects;

        public ProjectVM(HierarchicalProject project)
        {
            this.Project = project;
            ChildProjects = project.Children.Select(x => new ProjectVM(x)).ToList();
        }
    }
}
