using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// A view model of a taxonomy entry for the property editor: its key, and its name and description in the language of
    /// the taxonomy editor
    /// </summary>
    public class TaxonomyEntryPropertyVM : ViewModelBase
    {
        private TaxonomyListEntryVM entryVM;

        /// <summary>
        /// The key of the entry, unique in its taxonomy
        /// </summary>
        [DisplayName("TX_PROP_TAX_KEY")]
        [LogicalSortKey("A", "A")]
        [Category("TX_PROP_TAX_CATEGORY_GENERAL")]
        public string Key
        {
            get { return this.entryVM.TaxonomyEntry.Key; }
            set { this.entryVM.TaxonomyEntry.Key = value; }
        }

        /// <summary>
        /// The name of the entry in the language of the editor
        /// </summary>
        [DisplayName("TX_PROP_TAX_NAME")]
        [LogicalSortKey("A", "B")]
        [Category("TX_PROP_TAX_CATEGORY_GENERAL")]
        public string Name
        {
            get { return this.entryVM.Localization.Name; }
            set { this.entryVM.Localization.Name = value; }
        }

        /// <summary>
        /// The description of the entry in the language of the editor
        /// </summary>
        [DisplayName("TX_PROP_TAX_DESCRIPTION")]
        [LogicalSortKey("B", "A")]
        [Category("TX_PROP_TAX_CATEGORY_GENERAL")]
        [EditorTemplate("EditorTemplate_String_Multiline")]
        public string Description
        {
            get { return this.entryVM.Localization.Description; }
            set { this.entryVM.Localization.Description = value; }
        }

        /// <summary>
        /// Creates a new <see cref="TaxonomyEntryPropertyVM"/>
        /// </summary>
        /// <param name="entryVM">The entry as the taxonomy tree shows it</param>
        public TaxonomyEntryPropertyVM(TaxonomyListEntryVM entryVM)
        {
            this.entryVM = entryVM;
            this.entryVM.TaxonomyEntry.PropertyChanged += TaxonomyEntry_PropertyChanged;
            this.entryVM.Localization.PropertyChanged += Localization_PropertyChanged;
        }

        private void TaxonomyEntry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimTaxonomyEntry.Key))
                NotifyPropertyChanged(nameof(Key));
        }

        private void Localization_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(TaxonomyLocalizationVM.Name) || e.PropertyName == nameof(TaxonomyLocalizationVM.Description))
                NotifyPropertyChanged(e.PropertyName);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                this.entryVM.TaxonomyEntry.PropertyChanged -= TaxonomyEntry_PropertyChanged;
                this.entryVM.Localization.PropertyChanged -= Localization_PropertyChanged;
            }
            base.Dispose(disposing);
        }
    }
}
