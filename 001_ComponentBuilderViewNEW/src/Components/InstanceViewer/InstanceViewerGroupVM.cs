using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Components.InstanceViewer
{
    /// <summary>
    /// Group of the instance viewer: the instances placed in one geometry file, in one (simulation) network, or those
    /// without a valid placement
    /// </summary>
    public class InstanceViewerGroupVM : BaseInstanceListItemVM
    {
        /// <summary>
        /// The kinds of groups
        /// </summary>
        public enum GroupType
        {
            /// <summary>
            /// Instances whose geometry file is missing
            /// </summary>
            NoGeometry,
            /// <summary>
            /// Instances placed in an existing geometry file
            /// </summary>
            ValidGeometry,
            /// <summary>
            /// Network instances whose element is in no flow network
            /// </summary>
            NoNetwork,
            /// <summary>
            /// Instances placed in a flow network
            /// </summary>
            ValidNetwork,
            /// <summary>
            /// Instances placed in a simulation network
            /// </summary>
            SimNetwork,
        }

        /// <summary>
        /// The kind of the group
        /// </summary>
        public GroupType Type { get; }

        /// <summary>
        /// The flow network of a <see cref="GroupType.ValidNetwork"/> group
        /// </summary>
        public SimFlowNetwork Network { get; }

        /// <summary>
        /// The geometry file of a <see cref="GroupType.ValidGeometry"/> group
        /// </summary>
        public ResourceFileEntry ResourceFileEntry { get; }

        /// <summary>
        /// The simulation network of a <see cref="GroupType.SimNetwork"/> group
        /// </summary>
        public SimNetwork SimNetwork { get; }

        /// <summary>
        /// The name shown for the group: the name of the file or network, else the kind of the group
        /// </summary>
        public string GroupName
        {
            get
            {
                if (ResourceFileEntry != null)
                    return ResourceFileEntry.Name;
                if (Network != null)
                    return Network.Name;
                if (SimNetwork != null)
                    return SimNetwork.Name;
                return Type.ToString();
            }
        }

        /// <summary>
        /// The instances of the group
        /// </summary>
        public ObservableCollection<InstanceViewerInstanceVM> Fields { get; } = new ObservableCollection<InstanceViewerInstanceVM>();

        /// <summary>
        /// The instances of the group that match the current filter, sorted by name
        /// </summary>
        public ICollectionView FieldsView { get; }

        /// <inheritdoc />
        public override System.Collections.IEnumerable Children => FieldsView;
        /// <inheritdoc />
        public override System.Collections.IEnumerable UnfilteredChildren => Fields;

        /// <summary>
        /// Creates a new <see cref="InstanceViewerGroupVM"/>
        /// </summary>
        /// <param name="instanceViewerWidgetVM">The instance viewer holding the group</param>
        /// <param name="type">The kind of the group</param>
        /// <param name="serviceProvider">The service provider</param>
        /// <param name="network">The flow network of a <see cref="GroupType.ValidNetwork"/> group, else null</param>
        /// <param name="resourceFileEntry">The geometry file of a <see cref="GroupType.ValidGeometry"/> group, else null</param>
        /// <param name="simNetwork">The simulation network of a <see cref="GroupType.SimNetwork"/> group, else null</param>
        public InstanceViewerGroupVM(InstanceViewerWidgetVM instanceViewerWidgetVM, GroupType type, IServicesProvider serviceProvider,
            SimFlowNetwork network, ResourceFileEntry resourceFileEntry, SimNetwork simNetwork)
            : base(instanceViewerWidgetVM, serviceProvider)
        {
            this.Type = type;
            this.Network = network;
            this.ResourceFileEntry = resourceFileEntry;
            this.SimNetwork = simNetwork;

            this.Fields.CollectionChanged += this.Fields_CollectionChanged;

            var view = (ListCollectionView)CollectionViewSource.GetDefaultView(this.Fields);
            view.SortDescriptions.Add(new SortDescription(nameof(InstanceViewerInstanceVM.Name), ListSortDirection.Ascending));
            view.Filter = x => x is InstanceViewerInstanceVM vm && vm.IsMatch;
            this.FieldsView = view;
        }

        private void Fields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (InstanceViewerInstanceVM item in e.OldItems)
                {
                    if (item.Group == this)
                        item.Group = null;
                }
            }
            if (e.NewItems != null)
            {
                foreach (InstanceViewerInstanceVM item in e.NewItems)
                    item.Group = this;
            }
        }

        /// <summary>
        /// Removes the entry of an instance from the group
        /// </summary>
        /// <param name="instance">The instance</param>
        public void RemoveItem(SimComponentInstance instance)
        {
            var item = this.Fields.FirstOrDefault(x => x.GeometricRelation == instance);
            if (item != null)
                this.Fields.Remove(item);
        }

        /// <inheritdoc />
        public override void GetSelectedItems(List<BaseInstanceListItemVM> resultList)
        {
            foreach (var item in this.Fields)
                item.GetSelectedItems(resultList);
        }

        /// <inheritdoc />
        public override bool Filter(IFilter filter, Regex highlightRegex)
        {
            var result = base.Filter(filter, highlightRegex);
            // The view does not re-run its filter when IsMatch changes
            this.FieldsView.Refresh();
            return result;
        }
    }
}
