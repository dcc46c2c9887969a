using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.UI;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// The component resprentation of a parent <see cref="SimComponentReference"/>
    /// </summary>
    public class ReferencedByComponentVM
    {
        private SimComponent component;

        private ComponentListVM componentList;

        /// <summary>
        /// The component
        /// </summary>
        public SimComponent Component => component;

        /// <summary>
        /// The name
        /// </summary>
        public string Name => component.Name;

        /// <summary>
        /// Gets the GoTo Command
        /// </summary>
        public ICommand GoToCommand { get; private set; }

        /// <summary>
        /// Creates a new instance of <see cref="ReferencedByComponentVM"/>
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="componentList">The component list</param>
        public ReferencedByComponentVM(SimComponent component, ComponentListVM componentList)
        {
            this.component = component;
            this.componentList = componentList;

            this.GoToCommand = new LCommand(x => OnGoToCommand());
        }


        #region Commands

        private void OnGoToCommand()
        {
            // expand all
            var vms = componentList.GetVMHierarchy(this.component);
            // If no hierarchy is found, nothing is expanded or selected.
            if (vms != null)
            {
                // All entries but the last are ancestors. They are expanded first so the target
                // item exists in the tree before it is selected and scrolled to.
                for (int i = 0; i < vms.Count - 1; i++) vms[i].IsExpanded = true;


                // Deselecting first leaves the target as the only selected item.
                componentList.DeselectAll();
                vms[vms.Count - 1].IsSelected = true;

                // Scroll the Item into view  
                vms[vms.Count - 1].BringIntoView();
            }
        }
        #endregion
    }
}
