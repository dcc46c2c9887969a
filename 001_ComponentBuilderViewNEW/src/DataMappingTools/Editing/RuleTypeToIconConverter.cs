/*
 * Converts a mapping rule view model into a 16 by 16 XAML icon chosen by its runtime type, for
 * one-way bindings.
 */
using System;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    public class RuleTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Component and instance rules share the same icon; any other type falls through to
            // null, so no icon is shown.
            if (value is MappingRuleComponentVM)
                return SIMULTAN.UI.Localize.XamlImg.GetXamlIcon("component", new System.Windows.Size(16, 16));
            else if (value is MappingRuleInstanceVM)
                return SIMULTAN.UI.Localize.XamlImg.GetXamlIcon("component", new System.Windows.Size(16, 16));
            else if (value is MappingRuleParameterVM)
                return SIMULTAN.UI.Localize.XamlImg.GetXamlIcon("parametersource_singlevalue", new System.Windows.Size(16, 16));
            else if (value is MappingRuleFaceVM)
                return SIMULTAN.UI.Localize.XamlImg.GetXamlIcon("instancetype_face_active", new System.Windows.Size(16, 16));
            else if (value is MappingRuleVolumeVM)
                return SIMULTAN.UI.Localize.XamlImg.GetXamlIcon("instancetype_volume_active", new System.Windows.Size(16, 16));
            else
                return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Going back from an icon to a rule has no meaning, so two-way bindings with this
            // converter throw NotSupportedException.
            throw new System.NotSupportedException();
        }
    }
}
