using System;

namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// Tells the property editor whether the category of a property and the property's own editor are
    /// expanded when they are first shown
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class IsExpandedAttribute : Attribute
    {
        /// <summary>
        /// True when the category of the property starts expanded
        /// </summary>
        public bool IsCategoryExpanded { get; }

        /// <summary>
        /// True when the editor of the property itself (for example a list) starts expanded
        /// </summary>
        public bool IsPropertyExpanded { get; }

        /// <summary>
        /// Creates a new attribute
        /// </summary>
        /// <param name="isCategoryExpanded">True when the category of the property starts expanded</param>
        /// <param name="isPropertyExpanded">True when the editor of the property itself starts expanded</param>
        public IsExpandedAttribute(bool isCategoryExpanded, bool isPropertyExpanded)
        {
            this.IsCategoryExpanded = isCategoryExpanded;
            this.IsPropertyExpanded = isPropertyExpanded;
        }
    }
}
