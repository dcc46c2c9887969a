using System.Collections.Generic;
using System.Globalization;
using System.Windows;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Lets the user choose a language
    /// </summary>
    public interface ILanguageSelectionService
    {
        /// <summary>
        /// Asks the user for a language
        /// </summary>
        /// <param name="excludedLanguages">Languages that are not offered (for example those that exist already)</param>
        /// <param name="selectedLanguage">The language selected at first</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen language, or null when the user cancelled</returns>
        CultureInfo SelectLanguage(IEnumerable<CultureInfo> excludedLanguages, CultureInfo selectedLanguage, Window owner = null);
    }
}
