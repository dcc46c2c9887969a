using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.NetworkList
{
    /// <summary>
    /// Represents all Networks, independent if a filter is set or if a SimulationModel or Component is selected
    /// </summary>
    public abstract class BaseNetworkListNetworkVM : BaseNetworkListVM
    {
        /// <summary>
        /// The name of the Network (can be the name from the source, or a custom name
        /// </summary>
        public abstract string Name { get; set; }

        /// <summary>
        /// Command, when Edit on a Network is clicked
        /// </summary>
        public abstract LCommand EditCommand { get; set; }

        /// <summary>
        /// Command to delete the Network
        /// </summary>
        public abstract LCommand DeleteCommand { get; set; }

        /// <summary>
        /// Command to duplicate the Network
        /// </summary>
        public abstract LCommand DuplicateCommand { get; set; }

        /// <summary>
        /// All children of the Network (e.g. a SimNetwork can contain child networks)
        /// </summary>
        public abstract ObservableCollection<BaseNetworkListNetworkVM> ChildrenNetworks { get; set; }

        /// <inheritdoc/>
        public override IEnumerable Children => null;

        /// <inheritdoc/>
        public override IEnumerable UnfilteredChildren => null;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="networkListVM">The parent ViewModel</param>
        public BaseNetworkListNetworkVM(NetworkListVM networkListVM) : base(networkListVM)
        {
        }

        /// <inheritdoc/>
        public override List<BaseNetworkListVM> GetSelectedItems(List<BaseNetworkListVM> resultList)
        {
            // Only this item is checked; ChildrenNetworks are not visited, so selected child
            // networks are not added here.
            if (this.IsSelected)
            {
                resultList.Add(this);
            }

            // The same list is returned, so calls can accumulate into one result.
            return resultList;
        }

        /// <summary>
        /// Callback when the selection has changed
        /// </summary>
        public void OnSelectionChanged()
        {
            // This recurses through all child networks, so ChildrenNetworks must not be null at
            // any level.
            ChildrenNetworks.ForEach(x => x.OnSelectionChanged());
        }
    }
}
