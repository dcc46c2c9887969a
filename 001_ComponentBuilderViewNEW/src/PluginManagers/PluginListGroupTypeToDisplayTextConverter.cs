/*
 * Maps each plugin list group value to its localized heading text for WPF bindings; any other
 * input yields null, and converting back is unsupported.
 */
using SIMULTAN;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.PluginManagers
{
    /// <summary>
    /// Converts between <see cref="PluginListGroupType"/> and its corresponding display text.
    /// One-way Converter
    /// </summary>
    public class PluginListGroupTypeToDisplayTextConverter : IValueConverter
    {
        /// <summary>
        /// Null, non-enum values and group values outside the three listed cases all fall through
        /// to return null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PluginListGroupType type)
            {
                switch (type)
                {
                    case PluginListGroupType.Application:
                        return Lang.CM_PLUGINGROUP_APPLICATION;
                    case PluginListGroupType.InstalledPlugin:
                        return Lang.CM_PLUGINGROUP_INSTALLEDPLUGIN;
                    case PluginListGroupType.DependencyPlugin:
                        return Lang.CM_PLUGINGROUP_DEPENDENDCIES;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws on every call, so bindings using this converter must not be TwoWay or
            // OneWayToSource.
            throw new NotImplementedException();
        }
    }
}
