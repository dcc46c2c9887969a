using ComponentBuilder.ViewNEW.Components;
using ComponentBuilder.ViewNEW.MainWindowContent;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.ProjectExplorer.ProjectTreeVM
{
    /// <summary>
    /// An entry in the project explorer tree that represents the component list of
    /// a project
    /// </summary>
    public class ProjectTreeComponentListVM : BaseProjectTreeVM
    {
        /// <inheritdoc/>
        public override HierarchicalProject Project { get; }

        /// <inheritdoc/>
        public override System.IO.DirectoryInfo Directory => null;

        /// <inheritdoc/>
        public override string Name { get => Lang.CM_PROJECTEXPLORER_COMPONENTLIST; set { } }

        /// <inheritdoc/>
        public override IEnumerable<SIMULTAN.Data.Assets.ResourceEntry> Resources => null;

        /// <inheritdoc/>
        public override bool IsReadOnly => true;

        /// <inheritdoc/>
        public override bool IsResourceContainer => false;

        /// <summary>Command that is invoked to open the read-only component list</summary>
        public ICommand OpenCommand { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="project">The project of which the component list shall be displayed</param>
        /// <param name="controlVM">The <see cref="ProjectExplorerVM"/> owning this instance</param>
        /// <param name="parent">The parent view model</param>
        /// <param name="serviceProvider">The service provider for the UI</param>
        public ProjectTreeComponentListVM(HierarchicalProject project, ProjectExplorerVM controlVM,
            BaseProjectTreeVM parent, IServicesProvider serviceProvider)
            : base(controlVM, parent, serviceProvider)
        {
            // Project has no setter, so it is fixed for the lifetime of this item.
            this.Project = project;
            this.OpenCommand = new LCommand(x => this.OnOpenCommand());
        }

        /// <summary>
        /// Each project gets at most one read-only component list widget, keyed by its content id;
        /// opening it again focuses the existing widget instead of creating a second one.
        /// </summary>
        private void OnOpenCommand()
        {
            //Get the services
            var editorWidgetService = ServiceProvider.GetService<IEditorWidgetService>();
            var contentId = ReadOnlyComponentListVM.GetContentId(this.Project);

            //Open the read-only component list view
            var widget = editorWidgetService.Find(contentId);
            if (widget == null)
            {
                var mainWindowVM = ServiceProvider.GetService<MainWindowVM>();
                // A widget is built only when none exists, so a new ReadOnlyComponentListVM is
                // created only on first open or after the widget was closed.
                editorWidgetService.Open(contentId, new ReadOnlyComponentListVM(this.Project, mainWindowVM, ServiceProvider));
            }
            else
                widget.IsFocused = true;
        }
    }
}
