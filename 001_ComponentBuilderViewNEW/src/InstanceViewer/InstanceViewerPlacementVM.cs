/*
 * Base for the placement rows under an instance: subclasses supply the name, the wrapped placement
 * and the go-to action, while this class binds GoToCommand to that action and exposes the widget's
 * shared delete command.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    public abstract class InstanceViewerPlacementVM : BaseInstanceListItemVM
    {
        public abstract string Name { get; }

        public abstract SimInstancePlacement Placement { get; }

        /// <inheritdoc cref="InstanceViewerWidgetVM.DeleteCommand"/>
        public ICommand DeleteCommand => InstanceViewerWidgetVM.DeleteCommand;

        /// <summary>
        /// Navigates to the placements
        /// </summary>
        public ICommand GoToCommand { get; }

        protected InstanceViewerPlacementVM(InstanceViewerWidgetVM instanceViewerWidgetVM, IServicesProvider serviceProvider) : base(instanceViewerWidgetVM, serviceProvider)
        {
            // The command calls the abstract handler, so each subclass picks its own go-to target;
            // the command parameter is ignored.
            this.GoToCommand = new LCommand((x) => this.OnGoToCommand());
        }

        /// <summary>
        /// Placements have no children, so only this row itself can be added when it is selected.
        /// </summary>
        public override void GetSelectedItems(List<BaseInstanceListItemVM> resultList)
        {
            if (IsSelected)
                resultList.Add(this);
        }

        /// <summary>
        /// Handler for <see cref="GoToCommand"/>
        /// </summary>
        protected abstract void OnGoToCommand();
    }
}
