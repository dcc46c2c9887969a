using SIMULTAN.Data.Taxonomy;
using System;
using System.Globalization;

namespace SIMULTAN.Data.Components
{
    /// <summary>
    /// Either a plain text or a reference to a <see cref="SimTaxonomyEntry"/>. Used for the names of parameters:
    /// a parameter is named either by free text or by a taxonomy entry
    /// </summary>
    public class SimTaxonomyEntryOrString : IEquatable<SimTaxonomyEntryOrString>
    {
        #region Properties

        /// <summary>
        /// The text. Null when a taxonomy entry is used
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// The referenced taxonomy entry. Null when a text is used
        /// </summary>
        public SimTaxonomyEntryReference TaxonomyEntryReference { get; }

        /// <summary>
        /// True when a taxonomy entry is used instead of a text
        /// </summary>
        public bool HasTaxonomyEntry => TaxonomyEntryReference != null;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntryOrString class with a text
        /// </summary>
        /// <param name="text">The text</param>
        public SimTaxonomyEntryOrString(string text)
        {
            this.Text = text ?? string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntryOrString class with a taxonomy entry
        /// </summary>
        /// <param name="taxonomyEntryReference">The reference to the taxonomy entry</param>
        public SimTaxonomyEntryOrString(SimTaxonomyEntryReference taxonomyEntryReference)
        {
            if (taxonomyEntryReference == null)
                throw new ArgumentNullException(nameof(taxonomyEntryReference));
            this.TaxonomyEntryReference = taxonomyEntryReference;
        }

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntryOrString class with a taxonomy entry
        /// </summary>
        /// <param name="taxonomyEntry">The taxonomy entry</param>
        public SimTaxonomyEntryOrString(SimTaxonomyEntry taxonomyEntry)
            : this(new SimTaxonomyEntryReference(taxonomyEntry)) { }

        /// <summary>
        /// Initializes a new instance of the SimTaxonomyEntryOrString class as a copy of another one.
        /// The copy holds its own taxonomy entry reference
        /// </summary>
        /// <param name="original">The object to copy</param>
        public SimTaxonomyEntryOrString(SimTaxonomyEntryOrString original)
        {
            if (original == null)
                throw new ArgumentNullException(nameof(original));

            this.Text = original.Text;
            if (original.HasTaxonomyEntry)
                this.TaxonomyEntryReference = new SimTaxonomyEntryReference(original.TaxonomyEntryReference.Target);
        }

        #endregion

        /// <summary>
        /// Returns the text to display: the localized name of the taxonomy entry, or the text
        /// </summary>
        /// <param name="culture">The culture to display in. Null for the current UI culture</param>
        /// <returns>The display name</returns>
        public string GetDisplayName(CultureInfo culture = null)
        {
            if (HasTaxonomyEntry)
            {
                var entry = TaxonomyEntryReference.Target;
                if (entry == null)
                    return string.Empty;
                return entry.Localization.GetName(culture ?? CultureInfo.CurrentUICulture, entry.Key);
            }
            return Text;
        }

        #region Equality

        /// <summary>
        /// Two objects are equal when they reference the same taxonomy entry or, without entries, have the same text
        /// </summary>
        /// <param name="other">The object to compare with</param>
        /// <returns>True when both name the same thing</returns>
        public bool Equals(SimTaxonomyEntryOrString other)
        {
            if (other is null)
                return false;
            if (HasTaxonomyEntry || other.HasTaxonomyEntry)
                return HasTaxonomyEntry && other.HasTaxonomyEntry && TaxonomyEntryReference.Target == other.TaxonomyEntryReference.Target;
            return Text == other.Text;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as SimTaxonomyEntryOrString);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            if (HasTaxonomyEntry)
                return TaxonomyEntryReference.Target?.GetHashCode() ?? 0;
            return Text.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return GetDisplayName();
        }

        #endregion
    }
}
