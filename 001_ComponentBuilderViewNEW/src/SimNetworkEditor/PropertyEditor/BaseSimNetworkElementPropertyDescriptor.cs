using Newtonsoft.Json;
using SIMULTAN.Data.SimNetworks;
using System;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// Local property descriptor for a <see cref="SimNetworkEditorWidgetVM"/>
    /// </summary>
    public class BaseSimNetworkElementPropertyDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor inner;

        /// <summary>
        /// Constructor for a <see cref="BaseSimNetworkElementPropertyDescriptor"/>
        /// </summary>
        /// <param name="inner">Local property descriptor</param>
        public BaseSimNetworkElementPropertyDescriptor(PropertyDescriptor inner) : base(inner)
        {
            // All value access goes to the wrapped descriptor, which works without a component.
            this.inner = inner;
        }

        #region BaseSimNetworkElementPropertyDescriptor

        /// <summary>
        /// Gets the Class type for this property
        /// </summary>
        public override Type ComponentType
        {
            // Reported as object so the descriptor works for any selected element type.
            get { return typeof(object); }
        }

        /// <summary>
        /// <see langword="true"/> if this propert is in a read-only state
        /// </summary>
        public override bool IsReadOnly
        {
            get { return inner.IsReadOnly; }
        }

        /// <summary>
        /// The type of the property
        /// </summary>
        public override Type PropertyType
        {
            get { return inner.PropertyType; }
        }

        /// <summary>
        /// Whether the reset method is supported
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Gets the value of a component
        /// </summary>
        public override object GetValue(object component)
        {
            // The component argument is ignored; the value comes from the wrapped controller, so
            // one descriptor serves only its own element.
            return inner.GetValue(null);
        }

        /// <summary>
        /// Resets the value of a component
        /// </summary>
        public override void ResetValue(object component)
        {
            return;
        }

        /// <summary>
        /// Sets the value of a component
        /// </summary>
        public override void SetValue(object component, object value)
        {
            inner.SetValue(null, value);
        }

        /// <summary>
        /// Whether the value of this property needs to be persisted
        /// </summary>
        /// <param name="component">Component the property belongs to</param>
        /// <returns>Always <see langword="false"/></returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Values are never persisted through this descriptor.
            return false;
        }
        #endregion
    }
}
