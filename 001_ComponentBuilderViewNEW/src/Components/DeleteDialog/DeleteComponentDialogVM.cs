using ComponentBuilder.ViewNEW.Components.Assets;
using ComponentBuilder.ViewNEW.Components.Calculations;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.Errors;
using ComponentBuilder.ViewNEW.Components.Parameters;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    /// <summary>
    /// The view model used in the component's delete dialog
    /// </summary>
    public class DeleteComponentDialogVM : BaseDeleteDialogVM
    {
        private SimUsersManager usersManager;

        /// <summary>
        /// Gets the number of components that should get deleted
        /// </summary>
        public int ComponentCount { get; private set; }

        /// <summary>
        /// Gets the number of parameters that should get deleted
        /// </summary>
        public int ParameterCount { get; private set; }

        /// <summary>
        /// Creates a new instance of the <see cref="DeleteComponentDialogVM"/> class
        /// </summary>
        /// <param name="deletingObjects">The objects that are being deleted</param>
        /// <param name="servicesProvider">The services provider for this view</param>
        /// <param name="usersManager">The users manager</param>
        public DeleteComponentDialogVM(IEnumerable<BaseComponentListVM> deletingObjects, IServicesProvider servicesProvider, SimUsersManager usersManager) : base(servicesProvider)
        {
            this.Title = Lang.CM_DELETEDIALOG_TITLE;
            this.usersManager = usersManager;

            // All descendants are included, so the problems and counts cover items inside
            // collapsed branches as well.
            var allDeletingVMs = FlattenTree(deletingObjects);
            // Items without data are left out. The set lets GetDeleteProblems skip references that
            // point inside the deleted set.
            var allDeletingData = allDeletingVMs.Select(x => x.Data).Where(y => y != null).ToHashSet();

            Problems.AddRange(allDeletingVMs.SelectMany(x => x.GetDeleteProblems(allDeletingVMs, allDeletingData)));

            // Counts include nested children. For example, one component with two subcomponents
            // and four parameters gives 3 and 4.
            ComponentCount = allDeletingVMs.Count(x => x is ComponentListComponentVM);
            ParameterCount = allDeletingVMs.Count(x => x is BaseComponentListParameterVM);

            this.HeaderText = String.Format(Lang.CM_DELETEDIALOG_HEADER, ComponentCount, ParameterCount);
        }

        /// <summary>
        /// Solve the problems reported. Move any components etc. If the components reported are part of the components that should be deleted, they are automatically in the same list and will without an additional problem.
        /// </summary>
        public void SolveProblems()
        {
            // Problems are solved in the order they were collected, which should happen before the
            // items themselves are deleted.
            foreach (var problem in Problems) { problem.Solve(); }
        }

    }
}
