/*
 * Converts typed latitude or longitude text back into decimal degrees, while values shown to the
 * user pass through unchanged.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace GeometryViewer.View.GeoReferences
{
    public class LatLongConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value.ToString();
            var num = 0.0;

            // Plain decimals parse with the invariant culture, so a dot is the decimal separator
            // whatever the UI culture.
            if (Double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out num))
            {
                return num;
            }
            
            // Expects degrees, minutes, seconds and a direction separated by single spaces, e.g.
            // 48° 12' 30" N gives 48 + 12/60 + 30/3600 = 48.2083; S or W makes it negative. Text
            // matching neither form returns 0.
            Regex dmsRegex = new Regex(@"^\d{1,3}° \d{1,2}' \d{1,2}(\.\d{1,6})?"" [NESW]$");
            if (dmsRegex.IsMatch(str))
            {
                var parts = str.Split(' ');
                var deg = Double.Parse(parts[0].TrimEnd('°'), CultureInfo.InvariantCulture);
                var min = Double.Parse(parts[1].TrimEnd('\''), CultureInfo.InvariantCulture);
                var sec = Double.Parse(parts[2].TrimEnd('"'), CultureInfo.InvariantCulture);
                var dir = parts[3];
                num = (deg + min / 60 + sec / 3600) * (dir == "N" || dir == "E" ? 1 : -1);
            }

            return num;
        }
    }
}
