/*
 * Maps a geometry object's runtime type to a string key naming its selection-mode icon, for
 * one-way WPF bindings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using SIMULTAN.Data.Geometry;

namespace GeometryViewer.View.PropertyEditor.GeometryRelationsListControl
{
    /// <summary>
    /// Converter to convert a base geometry to an icon key
    /// </summary>
    public class BaseGeometryToIconKeyConverter : IValueConverter
    {
        /// <summary>
        /// Keys are exact runtime types, so a subclass of Vertex, Edge, Face or Volume finds no
        /// entry.
        /// </summary>
        private static Dictionary<Type, string> translation = new Dictionary<Type, string>()
        {
            { typeof(Vertex),       "select_mode_points" },
            { typeof(Edge),         "select_mode_edge" },
            { typeof(Face),         "select_mode_face" },
            { typeof(Volume),       "select_mode_volume" },
        };

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {   
            // The value must be non-null, because GetType is called on it directly.
            if (translation.TryGetValue(value.GetType(), out var result))
                return result;
            // Any type without an entry yields null instead of a key.
            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way conversion is supported; converting back always throws.
            throw new NotImplementedException();
        }
    }
}
