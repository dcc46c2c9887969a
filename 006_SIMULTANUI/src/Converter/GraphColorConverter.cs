using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace SIMULTAN.UI.Converter
{
    /// <summary>
    /// Collection for storing the colors to be used for display in graphs
    /// </summary>
    public class GraphColorConverterBrushesCollection : List<Brush>
    {
    }

    /// <summary>
    /// Converter for converting an integer index to the corresponding <see cref="Brush"/>
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class GraphColorConverter : FrameworkElement, IValueConverter
    {
        /// <summary>
        /// The brushes dependency property
        /// </summary>
        public readonly static DependencyProperty BrushesProperty = DependencyProperty.Register(nameof(Brushes), typeof(GraphColorConverterBrushesCollection), typeof(GraphColorConverter), new PropertyMetadata(new GraphColorConverterBrushesCollection()));

        /// <summary>
        /// Gets or sets the available brushes.
        /// </summary>
        /// <value>
        /// The brushes.
        /// </value>
        public GraphColorConverterBrushesCollection Brushes
        {
            get => (GraphColorConverterBrushesCollection)GetValue(BrushesProperty);
            set => SetValue(BrushesProperty, value);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphColorConverter"/> class with its own brushes collection.
        /// </summary>
        public GraphColorConverter()
        {
            SetValue(BrushesProperty, new GraphColorConverterBrushesCollection());
        }

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter derives from FrameworkElement so that Brushes can be a dependency
            // property set in XAML. An empty or null collection gives null.
            if (value is int index && this.Brushes != null && Brushes.Count() > 0)
            {
                // Indices cycle through the brushes. With 5 brushes, index 7 picks brush 2. A
                // negative index makes the remainder negative, so ElementAt throws.
                return this.Brushes.ElementAt(index % Brushes.Count());
            }

            return null;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
