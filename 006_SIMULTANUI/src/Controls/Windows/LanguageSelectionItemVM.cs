using System.Globalization;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.Windows
{
    /// <summary>
    /// A language in a list of languages to choose from
    /// </summary>
    public class LanguageSelectionItemVM : ViewModelBase
    {
        /// <summary>
        /// The language
        /// </summary>
        public CultureInfo Culture { get; }

        /// <summary>
        /// The text shown for the language
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// The image shown beside the language (for example a flag), or null
        /// </summary>
        public ImageSource Icon { get; }

        /// <summary>
        /// Creates a new item
        /// </summary>
        /// <param name="culture">The language</param>
        /// <param name="displayName">The text shown for the language. When null, the display name of the culture is shown</param>
        /// <param name="icon">The image shown beside the language, or null</param>
        public LanguageSelectionItemVM(CultureInfo culture, string displayName, ImageSource icon)
        {
            this.Culture = culture;
            this.DisplayName = displayName ?? culture.DisplayName;
            this.Icon = icon;
        }
    }
}
