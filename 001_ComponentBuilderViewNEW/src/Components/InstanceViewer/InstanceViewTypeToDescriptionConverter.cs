/*
 * Turns an instance viewer group type into its display text for bindings, looking it up in a
 * static table keyed by the enum; the conversion only goes one way.
 */
using SIMULTAN;
using SIMULTAN.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Components.InstanceViewer
{
    /// <summary>
    /// Converts the <see cref="InstanceViewerGroupVM.GroupType"/> obj to description retrieved from the generated lang files or SimInstanceViewResources.
    /// </summary>
    public class InstanceViewTypeToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is InstanceViewerGroupVM.GroupType groupType)
            {
                // A group type with no entry in the table throws instead of showing blank text, so
                // each new enum value needs a matching entry in allValues.
                if (allValues.ContainsKey(groupType))
                {
                    return allValues[groupType];
                }

                throw new ArgumentException("No translation found, did you forget to add the enum to allValues?");
            }

            // Values of any other type, null included, produce null instead of an error.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Built once for the type and shared by all instances; SimNetwork and ValidNetwork map to
        /// the same text.
        /// </summary>
        private static readonly Dictionary<InstanceViewerGroupVM.GroupType, string> allValues = new Dictionary<InstanceViewerGroupVM.GroupType, string>()
        {
            { InstanceViewerGroupVM.GroupType.NoGeometry, Lang.CM_INSTANCEVWR_GROUPTYPE_INVALIDGEOM },
            { InstanceViewerGroupVM.GroupType.ValidGeometry, Lang.CM_INSTANCEVWR_GROUPTYPE_VALIDGEOM },
            { InstanceViewerGroupVM.GroupType.NoNetwork, Lang.CM_INSTANCEVWR_GROUPTYPE_NOALIDNW },
            { InstanceViewerGroupVM.GroupType.ValidNetwork, Lang.CM_INSTANCEVWR_GROUPTYPE_VALIDNW },
            { InstanceViewerGroupVM.GroupType.SimNetwork, Lang.CM_INSTANCEVWR_GROUPTYPE_VALIDNW }
        };
    }
}
