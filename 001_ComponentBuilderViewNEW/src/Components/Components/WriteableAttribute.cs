using System;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Indicates wheter the property is writeable or not
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class WriteableAttribute : Attribute
    {
        /// <summary>
        /// TRUE if the property is writeable, false otherwise
        /// </summary>
        public bool IsWriteable { get; set; }

        /// <summary>
        /// Creates a new instance of <see cref="WriteableAttribute"/>
        /// </summary>
        /// <param name="isWriteable">TRUE if the property is writeable, false otherwise</param>
        public WriteableAttribute(bool isWriteable)
        {
            // IsWriteable also has a public setter, so a named argument in the attribute usage
            // overrides this constructor value.
            this.IsWriteable = isWriteable;
        }
    }
}
