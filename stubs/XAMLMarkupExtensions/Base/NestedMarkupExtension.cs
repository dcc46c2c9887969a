// Stands in for XAMLMarkupExtensions.Base.NestedMarkupExtension of the XAMLMarkupExtensions package.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace XAMLMarkupExtensions.Base
{
    /// <summary>
    /// Base of markup extensions whose value can change after it was first provided (for example a
    /// localized text when the language changes). The extension remembers every property it was set
    /// on, and <see cref="UpdateNewValue"/> writes the newly formatted value to all of them.
    /// </summary>
    public abstract class NestedMarkupExtension : MarkupExtension
    {
        /// <summary>
        /// The targets the value was provided for. Objects are held weakly, so the extension does
        /// not keep closed views alive.
        /// </summary>
        private List<(WeakReference TargetObject, object TargetProperty, Type TargetPropertyType)> targets
            = new List<(WeakReference TargetObject, object TargetProperty, Type TargetPropertyType)>();

        #region Abstract

        /// <summary>
        /// Returns the value to write into a target property.
        /// </summary>
        /// <param name="endPoint">The property the value ends up in</param>
        /// <param name="info">The property the value is provided for (the same as endPoint, as nesting is not used)</param>
        /// <returns>The value for the property</returns>
        public abstract object FormatOutput(TargetInfo endPoint, TargetInfo info);

        #endregion

        #region MarkupExtension

        /// <summary>
        /// Remembers the target property and returns the formatted value. Inside a template, where
        /// the target is not an object yet, the extension itself is returned, so that WPF provides
        /// the value again for each object the template is applied to.
        /// </summary>
        /// <param name="serviceProvider">The service provider of the XAML reader</param>
        /// <returns>The value for the target property</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var targetService = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (targetService == null || targetService.TargetObject == null)
                return this;

            if (targetService.TargetObject.GetType().FullName == "System.Windows.SharedDp")
                return this;

            Type propertyType = typeof(object);
            if (targetService.TargetProperty is DependencyProperty dependencyProperty)
                propertyType = dependencyProperty.PropertyType;
            else if (targetService.TargetProperty is PropertyInfo propertyInfo)
                propertyType = propertyInfo.PropertyType;

            var info = new TargetInfo(targetService.TargetObject, targetService.TargetProperty, propertyType);
            if (targetService.TargetObject is DependencyObject)
                targets.Add((new WeakReference(targetService.TargetObject), targetService.TargetProperty, propertyType));

            return FormatOutput(info, info);
        }

        #endregion

        /// <summary>
        /// Formats the value again and writes it to every target that is still alive. Targets that
        /// were collected are forgotten.
        /// </summary>
        public void UpdateNewValue()
        {
            targets.RemoveAll(x => !x.TargetObject.IsAlive);

            foreach (var target in targets.ToArray())
            {
                var targetObject = target.TargetObject.Target;
                if (targetObject == null)
                    continue;

                var info = new TargetInfo(targetObject, target.TargetProperty, target.TargetPropertyType);
                var value = FormatOutput(info, info);

                if (target.TargetProperty is DependencyProperty dependencyProperty)
                    ((DependencyObject)targetObject).SetValue(dependencyProperty, value);
                else if (target.TargetProperty is PropertyInfo propertyInfo)
                    propertyInfo.SetValue(targetObject, value, null);
            }
        }
    }
}
