/*
 * Wraps a property descriptor and reports a copy of its attributes, taken once in the constructor
 * and returned by the Attributes override; it can also raise PropertyChanged.
 */
using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SitePlanner.Viewport
{
    public class BaseElementPropertyDescriptor : BaseModifierPropertyDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// Set only in the constructor, so later changes to the wrapped descriptor's attributes are
        /// not seen here.
        /// </summary>
        private AttributeCollection attributes;

        private void NotifyPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public BaseElementPropertyDescriptor(PropertyDescriptor descriptor) : base(descriptor)
        {
            var attrs = new List<Attribute>();
            foreach (var attr in descriptor.Attributes)
            {
                // The cast is needed because the collection enumerates its entries as object.
                attrs.Add((Attribute)attr);
            }

            attributes = new AttributeCollection(attrs.ToArray());
        }

        public override AttributeCollection Attributes => attributes;
    }
}
