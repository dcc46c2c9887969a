using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels
{
    /// <summary>
    /// Base class for the entries of the <see cref="AssignedComponentListControl"/>: the component assignment of a group of
    /// selected network elements
    /// </summary>
    public abstract class AssignedComponentBaseVM : ViewModelBase
    {
        /// <summary>
        /// The selected network elements this entry stands for
        /// </summary>
        public IEnumerable<AssignedComponentListVM> NetworkElements { get; }

        /// <summary>
        /// Removes the component assignment from all <see cref="NetworkElements"/>
        /// </summary>
        public ICommand DisassociateComponentCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignedComponentBaseVM"/> class
        /// </summary>
        /// <param name="networkElements">The selected network elements this entry stands for</param>
        protected AssignedComponentBaseVM(IEnumerable<AssignedComponentListVM> networkElements)
        {
            this.NetworkElements = networkElements.ToList();
            this.DisassociateComponentCommand = new LCommand(x => this.OnDisassociateComponentCommand(),
                x => this.NetworkElements.Any(n => n.NetworkElement.ComponentInstance != null));
        }

        private void OnDisassociateComponentCommand()
        {
            foreach (var element in this.NetworkElements)
            {
                if (element.NetworkElement is SimNetworkBlock block)
                    block.RemoveComponentInstance(true);
            }
        }
    }
}
