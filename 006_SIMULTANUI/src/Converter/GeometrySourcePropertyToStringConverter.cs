using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.DataMapping;
using SIMULTAN.UI.Dialogs;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts <see cref="SimGeometrySourceProperty"/> values to their coresponding string representation
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class GeometrySourcePropertyToStringConverter : IValueConverter
    {
        /// <summary>
        /// Entries are grouped by the geometry the property is read from: faces, spaces and edges.
        /// A property left out here converts to null rather than raising an error.
        /// </summary>
        private static Dictionary<SimGeometrySourceProperty, string> translation = new Dictionary<SimGeometrySourceProperty, string>()
        {
            // Face
            { SimGeometrySourceProperty.FaceArea, Lang.SIM_GEOMETRYSOURCE_FACEAREA },
            { SimGeometrySourceProperty.FaceIncline, Lang.SIM_GEOMETRYSOURCE_FACEINCLINE },
            { SimGeometrySourceProperty.FaceOrientation, Lang.SIM_GEOMETRYSOURCE_FACEORIENTATION },

            // Space
            { SimGeometrySourceProperty.VolumeFloorElevation, Lang.SIM_GEOMETRYSOURCE_FLOORELEVATION },
            { SimGeometrySourceProperty.VolumeCeilingElevation, Lang.SIM_GEOMETRYSOURCE_CEILINGELEVATION },
            { SimGeometrySourceProperty.VolumeHeight, Lang.SIM_GEOMETRYSOURCE_HEIGHT },
            { SimGeometrySourceProperty.VolumeFloorArea, Lang.SIM_GEOMETRYSOURCE_FLOORAREA },
            { SimGeometrySourceProperty.VolumeVolume, Lang.SIM_GEOMETRYSOURCE_VOLUME },

            // Edge
            { SimGeometrySourceProperty.EdgeLength, Lang.SIM_GEOMETRYSOURCE_EDGELENGTH },
        };

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is SimGeometrySourceProperty geomSrc)
            {
                // Non-enum input and unmapped values both produce null, so the binding shows an
                // empty text.
                if (translation.TryGetValue(geomSrc, out var result))
                {
                    return result;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way only.
            throw new NotImplementedException();
        }
    }
}
