using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace SitePlanner.GeoReferenceMap
{
    /// <summary>
    /// A converter transforming normalized pixel coordinated with values from 0 to 1 to
    /// actual pixel coordinates based on an image size
    /// </summary>
    public class NormalizedToActualPixelCoordinatesConverter : IMultiValueConverter
    {
        /// <summary>
        /// Transforms normalized pixel coordinates to actual pixel coordinates based on an image size
        /// The expected length of the <paramref name="values"/> array is 2, otherwise 0 is returned
        /// </summary>
        /// <param name="values">An array of length 2 containing the normalized coordinates (in the first element), and the actual image size (in the second element) </param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>The actual pixel coordinate</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other count, e.g. while bindings are still being set up, yields 0.0 instead of
            // throwing.
            if (values.Count() != 2)
                return 0.0;

            // Both values must already be doubles; boxed ints or unset values give 0.0. Example:
            // 0.25 on a 800 px wide image gives 200.0.
            if (values[0] is double d1 && values[1] is double d2)
            {
                return d1 * d2;
            }

            return 0.0;
        }

        /// <inheritdoc/>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Markers are positioned from normalized coordinates only, so converting back is never
            // required.
            throw new NotSupportedException();
        }
    }
}
