using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.UI;
using System;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Errors
{
    /// <summary>
    /// Error VM for a <see cref="BaseComponentListVM"/>
    /// </summary>
    public class ComponentListErrorVM : BaseListItemErrorVM
    {
        private ComponentListVM componentList;

        /// <summary>
        /// Gets the source of the error (the <see cref="BaseComponentListVM"/> that reports the error)
        /// </summary>
        public BaseComponentListVM Source { get; private set; }

        /// <summary>
        /// Gets a command that for selecting the source of the error in the <see cref="ComponentListVM"/>
        /// </summary>
        public ICommand GoToCommand { get; private set; }

        /// <summary>
        /// Creates a new instance of the <see cref="ComponentListErrorVM"/>  clas
        /// </summary>
        /// <param name="state">The <see cref="ListItemErrorState"/> of the error</param>
        /// <param name="message">The message of the error</param>
        /// <param name="source">The source of the error</param>
        /// <param name="componentList">The <see cref="ComponentListVM"/> that contains the source of the component VM</param>
        public ComponentListErrorVM(ListItemErrorState state, String message, BaseComponentListVM source, ComponentListVM componentList)
        {
            this.Source = source;
            this.Message = message;
            this.State = state;
            this.componentList = componentList;

            this.GoToCommand = new LCommand(x => this.OnGoToCommand());
        }

        private void OnGoToCommand()
        {
            // Collapse all and then select the changed item
            this.componentList.DeselectAll();

            // The hierarchy runs from the root to the Source. A null result means the source is
            // not in the list, and nothing happens.
            var hierarchy = this.componentList.GetVMHierarchy(this.Source);
            if (hierarchy != null)
            {
                // Every ancestor except the last is expanded so that the source is realised in the
                // tree before it is selected and scrolled to.
                for (int i = 0; i < hierarchy.Count - 1; i++) { hierarchy[i].IsExpanded = true; }
                hierarchy[hierarchy.Count - 1].IsSelected = true;
                hierarchy[hierarchy.Count - 1].BringIntoView();
            }
        }
    }
}
