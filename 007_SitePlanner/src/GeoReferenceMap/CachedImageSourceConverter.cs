/*
 * Turns a bound FileInfo into a fully loaded BitmapImage, returning UnsetValue for null input or a
 * file that fails to load; converting back is not supported.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace SitePlanner.GeoReferenceMap
{
    /// <summary>
    /// Converter to convert a local image file into a <see cref="BitmapImage"/> source
    /// </summary>
    public class CachedImageSourceConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //Convert local image file into BitmapImage source
            BitmapImage bitmap = new BitmapImage();
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            // The value must be a FileInfo; this cast sits outside the try, so a value of another
            // type throws instead of giving UnsetValue.
            FileInfo image = (FileInfo)value;
            try
            {
                bitmap.BeginInit();
                // OnLoad reads the whole image during EndInit, so the file is not kept open
                // afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // IgnoreImageCache makes WPF read the file again even when an image from the same
                // path was loaded before.
                bitmap.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                bitmap.UriSource = new Uri(image.FullName, UriKind.Absolute);
                bitmap.EndInit();
            }
            catch
            {
                // Any exception during loading gives UnsetValue, which lets the binding fall back
                // to its fallback or default value.
                return DependencyProperty.UnsetValue;
            }
            return bitmap;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
