using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// ViewModel for the properties of sim network placements in the Instance Viewer
    /// </summary>
    public class SimNetworkPlacementPropertyVM : ViewModelBase
    {
        /// <summary>
        /// The sim network placement associated with this VM
        /// </summary>
        [Browsable(false)]
        public SimInstancePlacementSimNetwork Placement { get; }

        /// <summary>
        /// Name of the sim network
        /// </summary>
        [DisplayName(nameof(SIMULTAN.Lang.CM_INSTANCEVIEWER_PROPS_NETWORKNAME))]
        [Category(nameof(SIMULTAN.Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL))]
        [LogicalSortKey("A", "A")]
        public string NetworkName => this.Placement.NetworkElement.ParentNetwork.Name;

        /// <summary>
        /// Name of the sim network element
        /// </summary>
        [DisplayName(nameof(SIMULTAN.Lang.CM_INSTANCEVIEWER_PROPS_NETWORKELEMENTNAME))]
        [Category(nameof(SIMULTAN.Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_GENERAL))]
        [LogicalSortKey("A", "A")]
        public string ElementName
        {
            get
            {
                // Only blocks and ports carry a name here. Any other network element shows an
                // empty string.
                switch (Placement.NetworkElement)
                {
                    case SimNetworkBlock block: return block.Name;
                    case SimNetworkPort port: return port.Name;
                    default: return String.Empty;
                }
            }
        }

        /// <summary>
        /// The placement must not be null. Both name properties read from it without a check, so a
        /// null placement would fail when they are read.
        /// </summary>
        public SimNetworkPlacementPropertyVM(SimInstancePlacementSimNetwork placement)
        {
            Placement = placement;
        }
    }
}
