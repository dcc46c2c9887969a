/*
 * Turns a SimInstanceType value into the localized header text of its group in the parameter grid,
 * using a static lookup table. The conversion works one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// Converter that converts a <see cref="SimInstanceType"/> into the corresponding header of the group in the parameter grid
    /// </summary>
    public class InstanceTypeToGroupTitleConverter : IValueConverter
    {
        /// <summary>
        /// Covers nine instance types; any other value, such as None or a combination of flags, has
        /// no entry.
        /// </summary>
        private static Dictionary<SimInstanceType, string> translation = new Dictionary<SimInstanceType, string>()
        {
            { SimInstanceType.Face, SIMULTAN.Lang.CM_INST_GROUP_FACE },
            { SimInstanceType.Edge, SIMULTAN.Lang.CM_INST_GROUP_EDGE },
            { SimInstanceType.Vertex, SIMULTAN.Lang.CM_INST_GROUP_VERTEX },
            { SimInstanceType.Volume, SIMULTAN.Lang.CM_INST_GROUP_VOLUME },
            { SimInstanceType.SimulationNetworkBlock, SIMULTAN.Lang.CM_INST_GROUP_SIMNETWORKBLOCK },
            { SimInstanceType.InPort, SIMULTAN.Lang.CM_INST_GROUP_INPORT },
            { SimInstanceType.OutPort, SIMULTAN.Lang.CM_INST_GROUP_OUTPORT },
            { SimInstanceType.SimulationNetworkNode, SIMULTAN.Lang.CM_INST_GROUP_NETWORKNODE },
            { SimInstanceType.SimulationNetworkEdge, SIMULTAN.Lang.CM_INST_GROUP_NETWORKEDGE },
        };

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a SimInstanceType, including null, and a type missing from the
            // table both yield null rather than throwing.
            if (value is SimInstanceType)
            {
                SimInstanceType type = (SimInstanceType)value;
                if (translation.TryGetValue(type, out var res))
                    return res;
            }

            return null;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Header texts cannot be mapped back to types, so any attempt to convert back throws.
            throw new NotSupportedException();
        }
    }
}
