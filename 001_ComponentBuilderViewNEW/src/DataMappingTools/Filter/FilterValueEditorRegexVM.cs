using SIMULTAN.DataMapping;
using SIMULTAN.Utils;
using System;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Filter
{
    /// <summary>
    /// View model for editing <see cref="Regex"/> expressions
    /// </summary>
    internal class FilterValueEditorRegexVM : FilterValueEditorVM
    {
        /// <summary>
        /// Gets or sets the <see cref="Regex"/> as a string. This supports a very limited subset of regex-functionality as wildcards.
        /// </summary>
        public string StringValue
        {
            // The value is converted back into wildcard text. Example: the regex "a.*b" is shown
            // as "a*b".
            get => FromRegex(Filter.Value as Regex);
            set
            {
                try
                {
                    Filter.Value = FromWildcardString(value);
                }
                catch (Exception)
                {
                    // Revert to last string that would result in a Regex
                    NotifyPropertyChanged(nameof(StringValue));
                }
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="FilterValueEditorRegexVM"/>
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="serviceProvider"></param>
        public FilterValueEditorRegexVM(SimDataMappingFilterBase filter, IServicesProvider serviceProvider) : base(filter, serviceProvider)
        {
        }

        /// <summary>
        /// Only ? and * act as wildcards. The input is escaped first, so every other character
        /// matches literally. Example: "x*.txt" becomes "x.*\.txt". Note that ? maps to ".?", which
        /// means zero or one character.
        /// </summary>
        private Regex FromWildcardString(string str)
        {
            var escaped = Regex.Escape(str);
            var m1 = escaped.Replace("\\?", ".?");
            var m2 = m1.Replace("\\*", ".*");
            return new Regex(m2);
        }

        /// <summary>
        /// This reverses FromWildcardString. It gives the right result only for patterns that
        /// FromWildcardString itself produced.
        /// </summary>
        private string FromRegex(Regex regex)
        {
            var str = regex?.ToString() ?? string.Empty;
            var m1 = str.Replace(".*", "\\*");
            var m2 = m1.Replace(".?", "\\?");
            return Regex.Unescape(m2);
        }

        protected override void OnValueChanged()
        {
            NotifyPropertyChanged(nameof(StringValue));
            base.OnValueChanged();
        }
    }
}
