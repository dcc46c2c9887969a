using SIMULTAN.Data.Taxonomy;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Components.Parameters.ParamEditorControls
{
    /// <summary>
    /// Converts the <see cref="SimTaxonomyEntryReference"/> value of an enum parameter editor to the chosen
    /// <see cref="SimTaxonomyEntry"/> and back (used by the enum parameter editor template)
    /// </summary>
    public class TaxonomyEntryReferenceConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as SimTaxonomyEntryReference)?.Target;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is SimTaxonomyEntry entry)
                return new SimTaxonomyEntryReference(entry);
            return null;
        }
    }
}
