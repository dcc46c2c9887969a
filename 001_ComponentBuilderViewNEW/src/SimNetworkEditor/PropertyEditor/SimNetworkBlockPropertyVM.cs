using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimNetworks;
using System.Collections.Generic;
using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor;
using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// Property viewmodel for  <see cref="SimNetworkBlock"/>
    /// </summary>
    public class SimNetworkBlockPropertyVM : BaseSimNetworkElementPropertyVM
    {
        /// <summary>
        /// Order here is the order shown in the property editor.
        /// </summary>
        private List<PropertyDescriptor> propertyDescriptors = new List<PropertyDescriptor>();

        private PropertyDescriptor DescriptionDescriptor;
        private PropertyDescriptor Position_X_Descriptor;
        private PropertyDescriptor Position_Y_Descriptor;
        private PropertyDescriptor Height_Descriptor;
        private PropertyDescriptor Width_Descriptor;

        /// <summary>
        /// Constructor for <see cref="SimNetworkBlockPropertyVM"/>
        /// </summary>
        /// <param name="block">Block this VM is for</param>
        /// <param name="networkEditorVM">Reference to the network editor</param>
        public SimNetworkBlockPropertyVM(SimNetworkBlock block, SimNetworkEditorWidgetVM networkEditorVM) : base(block, networkEditorVM)
        {
            //Description
            this.DescriptionDescriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_DESCRIPTION,
                CommonPropertyGroups.INFORMATION,
                new DelegatePropertyController(() => block.Description, x => { }));

            //Position
            this.Position_X_Descriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_POSITION_X,
                CommonPropertyGroups.PLACEMENT,
                new DelegatePropertyController(
                    () => block.Position.X,
                    x => { block.Position = new SIMULTAN.Data.SimMath.SimPoint(x, block.Position.Y); }
                    ));

            this.Position_Y_Descriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_POSITION_Y,
                CommonPropertyGroups.PLACEMENT,
                new DelegatePropertyController(
                    () => block.Position.Y,
                    x => { block.Position = new SIMULTAN.Data.SimMath.SimPoint(block.Position.X, x); }));

            //Width and height are only displayed but not set because position and size are not separated atm
            this.Height_Descriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_HEIGHT,
                CommonPropertyGroups.PLACEMENT,
                new DelegatePropertyController(() => block.Height));

            this.Width_Descriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_WIDTH,
                CommonPropertyGroups.PLACEMENT,
                new DelegatePropertyController(() => block.Width));

            propertyDescriptors.Add(DescriptionDescriptor);
            propertyDescriptors.Add(Position_X_Descriptor);
            propertyDescriptors.Add(Position_Y_Descriptor);
            propertyDescriptors.Add(Height_Descriptor);
            propertyDescriptors.Add(Width_Descriptor);
        }

        #region Component related properties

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
