using SIMULTAN.UI.Filters;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// Class implementing a regular expression filter for taxonomy items
    /// </summary>
    public class TaxonomyRegexFilter : BaseRegexFilter<BaseTaxonomyListItemVM>
    {
        /// <summary>
        /// Creates a new <see cref="TaxonomyRegexFilter"/> from the specified regular expression
        /// </summary>
        /// <param name="filter">The filter regular expression</param>
        public TaxonomyRegexFilter(Regex filter) : base(filter) { }

        /// <inheritdoc/>
        protected override bool IsMatchInternal(BaseTaxonomyListItemVM item)
        {
            if (item is TaxonomyListTaxonomyVM taxo)
            {
                // Name, description and key are tested in that order; the first match ends the
                // test.
                return Filter.IsMatch(taxo.Localization.Name) ||
                    Filter.IsMatch(taxo.Localization.Description) ||
                    Filter.IsMatch(taxo.Key);
            }

            if (item is TaxonomyListEntryVM entry)
            {
                return Filter.IsMatch(entry.Localization.Name) ||
                    Filter.IsMatch(entry.Localization.Description) ||
                    Filter.IsMatch(entry.Key);
            }

            // Only taxonomies and their entries can be filtered; any other list item type throws.
            throw new NotSupportedException("Type not supported");
        }
    }
}
