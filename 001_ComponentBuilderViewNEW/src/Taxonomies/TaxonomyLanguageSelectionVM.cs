using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// View model for selecting the language in which a taxonomy is edited
    /// </summary>
    public class TaxonomyLanguageSelectionVM : ViewModelBase
    {
        /// <summary>
        /// The languages of the taxonomy
        /// </summary>
        public ObservableCollection<CultureInfo> Languages => taxonomy.Languages;

        /// <summary>
        /// The selected language
        /// </summary>
        public CultureInfo SelectedLanguage
        {
            get { return selectedLanguage; }
            set
            {
                if (selectedLanguage != value)
                {
                    selectedLanguage = value;
                    NotifyPropertyChanged(nameof(SelectedLanguage));
                }
            }
        }
        private CultureInfo selectedLanguage;

        private SimTaxonomy taxonomy;

        /// <summary>
        /// Creates a new <see cref="TaxonomyLanguageSelectionVM"/>
        /// </summary>
        /// <param name="taxonomy">The taxonomy whose languages are offered</param>
        /// <param name="selectedLanguage">The initially selected language</param>
        public TaxonomyLanguageSelectionVM(SimTaxonomy taxonomy, CultureInfo selectedLanguage)
        {
            if (taxonomy == null) { throw new ArgumentNullException(nameof(taxonomy)); }

            this.taxonomy = taxonomy;
            this.selectedLanguage = selectedLanguage;
        }
    }
}
