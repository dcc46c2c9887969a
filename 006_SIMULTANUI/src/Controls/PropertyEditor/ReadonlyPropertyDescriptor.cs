using System.ComponentModel;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// <see cref="PropertyDescriptor"/> which only reads 
    /// the values of the underlying <see cref="PropertyDescriptor"/> and 
    /// always returns true for <see cref="IsReadOnly"/> and does nothing 
    /// for calls to <see cref="SetValue(object, object)"/>
    /// </summary>
    public class ReadonlyPropertyDescriptor : BaseModifierPropertyDescriptor
    {
        /// <summary>
        /// Creates a new <see cref="ReadonlyPropertyDescriptor"/>
        /// </summary>
        /// <param name="descriptor">Property to read from</param>
        public ReadonlyPropertyDescriptor(PropertyDescriptor descriptor) : base(descriptor)
        {
        }

        /// <inheritdoc/>
        public override bool IsReadOnly => true;

        /// <inheritdoc/>
        public override void SetValue(object component, object value)
        {
            //readonly -> not possible (for contract look at Base!)
        }
    }
}
