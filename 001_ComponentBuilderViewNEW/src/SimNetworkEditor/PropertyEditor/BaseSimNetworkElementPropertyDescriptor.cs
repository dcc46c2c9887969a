/*
 * Wraps a property descriptor from the property editor and reports a fixed copy of its attributes
 * as its own attribute collection. It can also raise PropertyChanged for itself through
 * NotifyPropertyChanged.
 */
using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    public class BaseSimNetworkElementPropertyDescriptor : BaseModifierPropertyDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// Filled once in the constructor and returned unchanged by Attributes for the whole life
        /// of the descriptor.
        /// </summary>
        AttributeCollection attributes;
        
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(string property)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Constructor for a <see cref="BaseSimNetworkElementPropertyDescriptor"/>
        /// </summary>
        /// <param name="descriptor">Local property descriptor</param>
        public BaseSimNetworkElementPropertyDescriptor(PropertyDescriptor descriptor) : base (descriptor)
        {
            List<Attribute> temp = new List<Attribute>();
            // Each entry of the wrapped descriptor's attribute collection is cast to Attribute and
            // copied. This way the new AttributeCollection owns its own array rather than pointing
            // back at the source.
            foreach (var item in descriptor.Attributes)
            {
                temp.Add((Attribute)item);
            }
            this.attributes = new AttributeCollection(temp.ToArray());
        }

        /// <summary>
        /// Overridden so the property grid reads the copied attributes. These include display name,
        /// category, sort key and editor template.
        /// </summary>
        public override AttributeCollection Attributes => this.attributes;
    }
}
