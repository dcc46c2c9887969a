using SIMULTAN.UI.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ComponentBuilder.ViewNEW.Localization;
using System.Globalization;
using ComponentBuilder.ViewNEW.MainWindowContent;

namespace ComponentBuilder.ViewNEW.Services
{
    /// <summary>
    /// Provides an user interface to select a language from a list of supported languages
    /// </summary>
    public class LanguageSelectionService : ILanguageSelectionService
    {
        private Window defaultOwner;
        private MainWindowVM mainWindowVM;

        /// <summary>
        /// Creates a new LanguageSelectionService
        /// </summary>
        /// <param name="defaultOwner">The window that show be the owner of the dialog if none is provided</param>
        /// <param name="mainWindowVM">The main window's VM</param>
        public LanguageSelectionService(Window defaultOwner, MainWindowVM mainWindowVM)
        {
            this.defaultOwner = defaultOwner;
            this.mainWindowVM = mainWindowVM;
        }

        /// <summary>
        /// Provides a language selection
        /// </summary>
        /// <param name="excludedLanguages">The languages that should be excluded from selection</param>
        /// <param name="selectedLanguage">The current language</param>
        /// <param name="owner">The owner (or null to use the default owner)</param>
        /// <returns>The selected language or null when the action has been canceled</returns>
        public CultureInfo SelectLanguage(IEnumerable<CultureInfo> excludedLanguages, CultureInfo selectedLanguage, Window owner = null)
        {
            // Excluded languages are not offered; the given language is preselected.
            LanguageSelectionDialogVM vm = new LanguageSelectionDialogVM(excludedLanguages, selectedLanguage);
            var dialog = new LanguageSelectionDialog(vm);

            // A null owner falls back to the window passed at construction.
            dialog.Owner = owner != null ? owner : this.defaultOwner;

            bool? res = dialog.ShowWindowDialog();

            // Only an explicit true counts as confirmed; false and null both mean canceled and
            // return null.
            if(res == true)
            {
                return vm.SelectedLanguage;
            }
            return null;
        }
    }
}
