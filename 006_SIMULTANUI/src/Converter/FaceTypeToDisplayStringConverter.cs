/*
 * Turns a SimDataMappingFaceType into its localized label from Lang using a lookup table. Other
 * inputs and values without an entry give null, and conversion back throws.
 */
using SIMULTAN.DataMapping;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Converts <see cref="SimDataMappingFaceType"/> values to their coresponding string representation
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class FaceTypeToDisplayStringConverter : IValueConverter
    {
        /// <summary>
        /// Unlike the static tables in the other converters, this is an instance field. Each
        /// converter instance therefore builds its own copy and reads the Lang texts when it is
        /// constructed.
        /// </summary>
        private Dictionary<SimDataMappingFaceType, string> translation = new Dictionary<SimDataMappingFaceType, string>()
        {
            { SimDataMappingFaceType.Wall, Lang.CM_DMTOOLFILTER_FACETYPE_WALL },
            { SimDataMappingFaceType.Floor, Lang.CM_DMTOOLFILTER_FACETYPE_FLOOR },
            { SimDataMappingFaceType.Ceiling, Lang.CM_DMTOOLFILTER_FACETYPE_CEILING },
            { SimDataMappingFaceType.FloorOrCeiling, Lang.CM_DMTOOLFILTER_FACETYPE_FLOORORCEILING },
        };

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is SimDataMappingFaceType faceType)
            {
                // TryGetValue keeps a face type without an entry from throwing, so it falls
                // through to null.
                if (translation.TryGetValue(faceType, out var result))
                {
                    return result;
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
