using System;
using System.ComponentModel;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Some helping methods for the <see cref="TypeDescriptor"/>s
    /// </summary>
    public static class TypeDescriptorExtensions
    {
        /// <summary>
        /// Get the attribute of a property if it contains it
        /// </summary>
        /// <typeparam name="T">type to search for</typeparam>
        /// <param name="desc">property descriptor which should be checked</param>
        /// <returns>found attribute or null</returns>
        public static T GetAttribute<T>(this PropertyDescriptor desc) where T : Attribute
        {
            // Returns the first attribute assignable to T, so derived attribute types also match;
            // null when none is present. desc must not be null.
            foreach (Attribute curAttr in desc.Attributes)
            {
                if (curAttr is T)
                    return (T)curAttr;
            }
            return null;
        }
    }
}
