/*
 * Turns a GeometryRelationType into its localized display text for one-way WPF bindings, looking
 * it up in a table that is filled from the language resources when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using ParameterStructure.Geometry;
using Lang = SIMULTAN.UI.SIMULTAN_UI_Lang;

namespace SIMULTAN.UI.Converter
{
    public class GeometryRelationTypeToStringConverter : IValueConverter
    {
        private static readonly Dictionary<GeometryRelationType, String> AllValues = new Dictionary<GeometryRelationType, string>()
        {
            { GeometryRelationType.ALIGN_WITH, Lang.CM_GEOMRELATION_ALIGNWITH },
            { GeometryRelationType.CONNECTS, Lang.CM_GEOMRELATION_CONNECTS },
            { GeometryRelationType.CONTAINED_IN, Lang.CM_GEOMRELATION_CONTAINEDIN },
            { GeometryRelationType.DESCRIBES, Lang.CM_GEOMRELATION_DESCRIBES },
            { GeometryRelationType.DESCRIBES_3D, Lang.CM_GEOMRELATION_DESCRIBES3D },
            { GeometryRelationType.DESCRIBES_2D, Lang.CM_GEOMRELATION_DESCRIBES2D },
            { GeometryRelationType.GROUPS, Lang.CM_GEOMRELATION_GROUPS },
            { GeometryRelationType.PARAMETERIZES, Lang.CM_GEOMRELATION_PARAMETERIZES }, 
            { GeometryRelationType.NONE, Lang.CM_GEOMRELATION_NONE }
        };


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is GeometryRelationType type)
                return GeometryRelationTypeToStringConverter.AllValues[type];

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text is never mapped back to a type, so two-way bindings fail here.
            throw new NotSupportedException();
        }
    }
}
