/*
 * Tells a binding whether a data mapping rule is mapped to any component currently selected in the
 * component list. values[0] must be a ComponentListComponentVM, whose list supplies the selection
 * and MappingLookup, and values[1] the rule. Fewer values, wrong types or a missing lookup give
 * false.
 */
using SIMULTAN.DataMapping;
using System;
using System.Linq;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// This <see cref="IMultiValueConverter"/> converts values to true, if the passed <see cref="ISimDataMappingRuleBase"/> is mapped to the 
    /// selected <see cref="ComponentListComponentVM"/>
    /// </summary>
    internal class DataMappingRuleIsMappedConverter : IMultiValueConverter
    {
        ///<inheritdoc/>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length >= 2)
            {
                if (values[0] is ComponentListComponentVM selectedComp)
                {
                    if (values[1] is ISimDataMappingRuleBase rule && selectedComp.ComponentListVM.MappingLookup != null)
                    {
                        // Every selected component of the list is checked, not only the one in
                        // values[0]. A single mapped component is enough to return true.
                        foreach (var item in selectedComp.ComponentListVM.SelectedComponents)
                        {
                            if (selectedComp.ComponentListVM.MappingLookup.TryGetValues(item.Component, out var mapping) && mapping.Contains(rule))
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        ///<inheritdoc/>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back throws, so only one-way bindings are supported.
            throw new NotImplementedException();
        }
    }
}
