/*
 * A dialog for picking one culture from every culture .NET knows, minus a given exclusion list.
 * LanguageSelectionDialog binds to a LanguageSelectionDialogVM. The view model builds the choices
 * once in its constructor and keeps the chosen culture in SelectedLanguage, raising a change
 * notification when it changes.
 */
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ComponentBuilder.ViewNEW.Localization
{
    /// <summary>
    /// Interaction logic for LanguageSelectionDialog.xaml
    /// </summary>
    public partial class LanguageSelectionDialog : DTOkCancelDialog
    {
        public LanguageSelectionDialog(LanguageSelectionDialogVM vm)
        {
            // The DataContext is assigned before the XAML loads, so bindings find the view model
            // when the markup is parsed.
            DataContext = vm;
            InitializeComponent();
        }
    }

    public class LanguageSelectionDialogVM : SIMULTAN.UI.ViewModelBase
    {
        private CultureInfo selectedLanguage;

        public ObservableCollection<LanguageSelectionItemVM> AvailableLanguages { get; }
        public CultureInfo SelectedLanguage
        {
            get => selectedLanguage;
            set
            {
                // CultureInfo does not overload ==, so this is a reference comparison: assigning a
                // different instance of the same culture still raises the notification.
                if (selectedLanguage!= value)
                {
                    selectedLanguage = value;
                    NotifyPropertyChanged(nameof(SelectedLanguage));
                }
            }
        }

        public LanguageSelectionDialogVM(IEnumerable<CultureInfo> languagesToExclude, CultureInfo preselectedLanguage)
        {
            // Only the exclusion list is checked; preselectedLanguage may be null and need not
            // appear in AvailableLanguages.
            if (languagesToExclude == null) { throw new ArgumentNullException(nameof(languagesToExclude)); }

            AvailableLanguages = new ObservableCollection<LanguageSelectionItemVM>();
            // Except compares with CultureInfo.Equals, so an excluded culture is removed even when
            // the excluded instance is not the one GetCultures returned.
            AvailableLanguages.AddRange(CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Except(languagesToExclude).Select(x => new LanguageSelectionItemVM(x, null, null)));
            SelectedLanguage = preselectedLanguage;
        }
    }
}
