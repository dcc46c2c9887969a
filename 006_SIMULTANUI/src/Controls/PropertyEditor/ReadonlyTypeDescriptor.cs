using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// TypeDescriptor which is readonly
    /// </summary>
    /// <typeparam name="T">The type of the cast</typeparam>
    public class ReadonlyTypeDescriptor<T> : PropertyEditorTypeDescriptor<T> where T : class
    {
        /// <summary>
        /// Creates a new <see cref="ReadonlyTypeDescriptor{T}"/>
        /// </summary>
        /// <param name="value">value to be shown inside the <see cref="PropertyEditor"/></param>
        public ReadonlyTypeDescriptor(object value) :
            base(value, (PropertyDescriptor prop, object obj) => new ReadonlyPropertyDescriptor(prop))
        {
        }
    }
}
