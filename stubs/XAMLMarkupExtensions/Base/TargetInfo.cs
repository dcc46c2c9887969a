// Stands in for XAMLMarkupExtensions.Base.TargetInfo of the XAMLMarkupExtensions package.
using System;

namespace XAMLMarkupExtensions.Base
{
    /// <summary>
    /// Describes one place a markup extension writes its value to: the object and the property.
    /// </summary>
    public class TargetInfo
    {
        #region Properties

        /// <summary>
        /// The object that holds the property.
        /// </summary>
        public object TargetObject { get; private set; }

        /// <summary>
        /// The property: a <see cref="System.Windows.DependencyProperty"/> or a <see cref="System.Reflection.PropertyInfo"/>.
        /// </summary>
        public object TargetProperty { get; private set; }

        /// <summary>
        /// The type of the property.
        /// </summary>
        public Type TargetPropertyType { get; private set; }

        #endregion

        /// <summary>
        /// Creates a new <see cref="TargetInfo"/>.
        /// </summary>
        /// <param name="targetObject">The object that holds the property</param>
        /// <param name="targetProperty">The property</param>
        /// <param name="targetPropertyType">The type of the property</param>
        public TargetInfo(object targetObject, object targetProperty, Type targetPropertyType)
        {
            this.TargetObject = targetObject;
            this.TargetProperty = targetProperty;
            this.TargetPropertyType = targetPropertyType;
        }
    }
}
