using SIMULTAN.Data.SimNetworks;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Xml.Linq;
using System.Reflection;
using ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor.PropertyVM
{
    /// <summary>
    /// Property viewmodel for a <see cref="SimNetworkConnector"/> object
    /// </summary>
    public class SimNetworkConnectorPropertyVM : BaseSimNetworkElementPropertyVM
    {
        private List<PropertyDescriptor> propertyDescriptors = new List<PropertyDescriptor>();

        private PropertyDescriptor DescriptionDescriptor;
        private PropertyDescriptor Color;
        private PropertyDescriptor Source;
        private PropertyDescriptor Target;

        /// <summary>
        /// Constructor for a <see cref="SimNetworkConnectorPropertyVM"/> object
        /// </summary>
        /// <param name="connector">Current <see cref="SimNetworkConnector"/> object</param>
        /// <param name="networkEditorVM">Reference to the current <see cref="SimNetworkEditorWidgetVM"/></param>
        public SimNetworkConnectorPropertyVM(SimNetworkConnector connector, SimNetworkEditorWidgetVM networkEditorVM) : base(connector, networkEditorVM)
        {
            //Description
            this.DescriptionDescriptor = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_DESCRIPTION,
                CommonPropertyGroups.INFORMATION,
                new DelegatePropertyController(
                    () => connector.Description,
                    x => { }));

            this.Color = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_COLOR,
                CommonPropertyGroups.INFORMATION,
                new DelegatePropertyController(
                    () => connector.Color,
                    x => { connector.Color = x; }, PropertySerializer.GetField<SimNetworkConnector, System.Windows.Media.Color>(nameof(SimNetworkConnector.Color))));

            // Shown as the parent name and port name on two lines. "-" stands for a port with no
            // parent, and an empty value means no source at all.
            this.Source = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_SOURCE,
                CommonPropertyGroups.INFORMATION,
                new DelegatePropertyController((Func<string>)(() => connector.Source == null ? null : (connector.Source.ParentNetworkElement == null ? "-" : connector.Source.ParentNetworkElement.Name) + "\n" + connector.Source.Name)));
            
            this.Target = new PropertyDescriptor(SIMULTAN.Lang.CM_PROP_TARGET,
                CommonPropertyGroups.INFORMATION,
                new DelegatePropertyController((Func<string>)(() => connector.Target == null ? null : (connector.Target.ParentNetworkElement == null ? "-" : connector.Target.ParentNetworkElement.Name) + "\n" + connector.Target.Name)));

            // Source and target are read-only multi-line text and cannot be edited with several
            // connectors selected.
            this.Source.Attributes.Add(new TextBoxPropertyAttribute(false, false) { IsMultiline = true, IsMultipleSelectionEditable = false});
            this.Target.Attributes.Add(new TextBoxPropertyAttribute(false, false) { IsMultiline = true, IsMultipleSelectionEditable = false });

            propertyDescriptors.Add(DescriptionDescriptor);
            propertyDescriptors.Add(Color);
            propertyDescriptors.Add(Source);
            propertyDescriptors.Add(Target);
        }

        /// <summary>
        /// Called when this viewmodel is deleted
        /// </summary>
        public override void OnDelete()
        {
            ((SimNetworkConnector)this.SimNetworkElement).ParentNetwork.ContainedConnectors.Remove((SimNetworkConnector)this.SimNetworkElement);
        }

        #region Element related properties

        public override IEnumerable<PropertyDescriptor> GetAdditionalProperties()
        {
            return propertyDescriptors;
        }

        #endregion
    }
}
