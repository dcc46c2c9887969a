using SIMULTAN.Data.Components;
using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.InstanceViewer
{
    /// <summary>
    /// Type descriptor for SimComponents in the InstanceViewer View
    /// </summary>
    public class ComponentInstanceTypeDescriptor : CustomTypeDescriptor
    {
        private bool IsPersistent { get; set; }
        private SimComponent component;
        private SimComponentInstance instance;
        //We also want to show all the default properties defined in InstancePropertyVM.
        //The property descriptors of both objects are combined into one list so that the order in which the properties appear stays under control.
        private InstancePropertyVM geomRelPropVM;

        /// <summary>
        /// Creates a new typeDescriptor
        /// </summary>
        public ComponentInstanceTypeDescriptor(SimComponent component, SimComponentInstance instance, InstancePropertyVM geomRelPropVM, bool isPersistent)
        {
            this.instance = instance;
            this.geomRelPropVM = geomRelPropVM;
            this.component = component;
            this.IsPersistent = isPersistent;
        }

        /// <summary>
        /// Only builds the PropertyDescriptorCollection and dosen't observe changes in the general components.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            // Read first, but its descriptors go after the parameter descriptors, so instance
            // parameter values always appear ahead of the general properties.
            var stdProperties = TypeDescriptor.GetProperties(geomRelPropVM);

            List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

            //Build Instance ParameterValues Property Descriptors.
            if (this.IsPersistent)
                properties.AddRange(instance.InstanceParameterValuesPersistent
                    .Select((x) => new InstanceParameterPropertyDescriptor("", instance, x.Key))
                    .ToList());
            else
                properties.AddRange(instance.InstanceParameterValuesTemporary
                    .Select((x) => new InstanceParameterPropertyDescriptor("", instance, x.Key))
                    .ToList());

            //Build the rest of the propertyDescriptors
            foreach (var prop in stdProperties)
            {
                properties.Add((PropertyDescriptor)prop);
            }
            // A snapshot: parameters added or removed later do not appear until GetProperties is
            // called again.
            return new PropertyDescriptorCollection(properties.ToArray());
        }


        /// <inheritdoc />
        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Parameter descriptors are resolved against this descriptor and everything else
            // against geomRelPropVM, matching the two sources the list was built from.
            if (pd is InstanceParameterPropertyDescriptor)
                return this;

            return geomRelPropVM;
        }
    }
}
