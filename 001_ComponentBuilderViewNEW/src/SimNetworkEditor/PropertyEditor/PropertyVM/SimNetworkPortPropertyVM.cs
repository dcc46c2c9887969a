using Newtonsoft.Json;
using SIMULTAN.Data.SimNetworks;
using System.Collections.Generic;
using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM
{
    /// <summary>
    /// Property viewmodel for a simnetwork port
    /// </summary>
    public class SimNetworkPortPropertyVM : BaseSimNetworkElementPropertyVM
    {
        /// <summary>
        /// Ports show only a description.
        /// </summary>
        private List<PropertyDescriptor> propertyDescriptors = new List<PropertyDescriptor>();

        private PropertyDescriptor DescriptionDescriptor;

        /// <summary>
        /// Constructor for <see cref="SimNetworkPortPropertyVM"/>
        /// </summary>
        /// <param name="simNetworkPort">Port this viewmodel is for</param>
        /// <param name="networkEditorVM">Reference to the <see cref="SimNetworkEditorWidgetVM"/> </param>
        public SimNetworkPortPropertyVM(SimNetworkPort simNetworkPort, SimNetworkEditorWidgetVM networkEditorVM) : base(simNetworkPort, networkEditorVM)
        {
            //Description
            this.DescriptionDescriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_DESCRIPTION,
                CommonPropertyGroups.INFORMATION,
                new DelegatePropertyController(
                    () => simNetworkPort.Description,
                    x => { }));

            propertyDescriptors.Add(DescriptionDescriptor);
        }

        /// <summary>
        /// Called when this viewmodel is deleted
        /// </summary>
        public override void OnDelete()
        {
            ((SimNetworkPort)this.SimNetworkElement).ParentNetworkElement.Ports.Remove((SimNetworkPort)this.SimNetworkElement);
        }

        #region Element related properties

        public override IEnumerable<PropertyDescriptor> GetAdditionalProperties()
        {
            return propertyDescriptors;
        }

        #endregion
    }
}
