using SIMULTAN.Data.SimNetworks;
using System.Collections.Generic;
using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM
{
    /// <summary>
    /// Property VM for a <see cref="SimNetwork"/> object
    /// </summary>
    public class SimNetworkPropertyVM : BaseSimNetworkElementPropertyVM
    {
        /// <summary>
        /// The listing order here is description, position and then size.
        /// </summary>
        private List<PropertyDescriptor> propertyDescriptors = new List<PropertyDescriptor>();

        private PropertyDescriptor DescriptionDescriptor;
        private PropertyDescriptor Position_X_Descriptor;
        private PropertyDescriptor Position_Y_Descriptor;
        private PropertyDescriptor Height_Descriptor;
        private PropertyDescriptor Width_Descriptor;

        /// <summary>
        /// Constructor for <see cref="SimNetworkPropertyVM"/>
        /// </summary>
        /// <param name="simNetwork">Current <see cref="SimNetwork"/> object</param>
        /// <param name="networkEditorVM">Reference to the network editor contianing this network</param>
        public SimNetworkPropertyVM(SimNetwork simNetwork, SimNetworkEditorWidgetVM networkEditorVM) : base(simNetwork, networkEditorVM)
        {
            //Description
            this.DescriptionDescriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_DESCRIPTION,
                CommonPropertyGroups.INFORMATION,
                new DelegatePropertyController(
                    () => simNetwork.Description, 
                    x => { }));

            this.Position_X_Descriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_POSITION_X,
                CommonPropertyGroups.PLACEMENT,
                new DelegatePropertyController(
                    () => simNetwork.Position.X,
                    x => { simNetwork.Position = new SIMULTAN.Data.SimMath.SimPoint(x, simNetwork.Position.Y); }));

            this.Position_Y_Descriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_POSITION_Y,
                CommonPropertyGroups.PLACEMENT,
                new DelegatePropertyController(
                    () => simNetwork.Position.Y,
                    x => { simNetwork.Position = new SIMULTAN.Data.SimMath.SimPoint(simNetwork.Position.X, x); }));

            //Width and height are only displayed but not set because position and size are not separated atm
            this.Height_Descriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_HEIGHT,
                CommonPropertyGroups.PLACEMENT,
                new DelegatePropertyController(() => simNetwork.Height));

            this.Width_Descriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_WIDTH,
                CommonPropertyGroups.PLACEMENT,
                new DelegatePropertyController(() => simNetwork.Width));

            propertyDescriptors.Add(DescriptionDescriptor);
            propertyDescriptors.Add(Position_X_Descriptor);
            propertyDescriptors.Add(Position_Y_Descriptor);
            propertyDescriptors.Add(Height_Descriptor);
            propertyDescriptors.Add(Width_Descriptor);
        }

        #region Element related properties

        /// <summary>
        /// Returns the same list every time; callers must not change it.
        /// </summary>
        public override IEnumerable<PropertyDescriptor> GetAdditionalProperties()
        {
            return propertyDescriptors;
        }

        #endregion
    }
}
