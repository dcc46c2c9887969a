/*
 * Adapts a SimTaxonomy for a property editor grid. TaxonomyPropertyVM exposes the key, name,
 * description and debug flags. It forwards edits either to the taxonomy or to a
 * TaxonomyLocalizationVM for the currently chosen culture, and it re-raises model and editor
 * change events as its own notifications. TaxonomyPropertyDescriptor decides for each property
 * whether the grid may edit it. TaxonomyLanguageSelectionCommandConverter turns the move and
 * duplicate translation commands into commands that receive every taxonomy in a property group.
 * The view model subscribes to the taxonomy, the editor and its localization view model in its
 * constructor, and Dispose detaches these handlers again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.Utils;
using SIMULTAN.UI.Services;
using System.Globalization;
using SIMULTAN.UI.Localize;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// A custom property descriptor for TaxonomyPropertyVM
    /// </summary>
    public class TaxonomyPropertyDescriptor : BaseModifierPropertyDescriptor
    {
        /// <summary>
        /// The view model whose property is described; it is taken from the value argument with an
        /// as-cast, so it is null when the value is of another type.
        /// </summary>
        private TaxonomyPropertyVM value;

        /// <summary>
        /// Fixed at construction; IsReadOnly ORs it with the parent descriptor's flag, so either
        /// one can lock the property.
        /// </summary>
        private bool isReadonly;
        /// <inheritdoc/>
        public override bool IsReadOnly => this.isReadonly || this.ParentDescriptor.IsReadOnly;

        /// <summary>
        /// Creates a new TaxonomyPropertyDescriptor
        /// </summary>
        /// <param name="descriptor">The original property descriptor</param>
        /// <param name="value">The current value</param>
        public TaxonomyPropertyDescriptor(PropertyDescriptor descriptor, object value) : base(descriptor)
        {
            this.value = value as TaxonomyPropertyVM;
            if (value == null) { throw new ArgumentException("Wrong property type"); }

            //Dynamic properties
            if (descriptor.Name == nameof(TaxonomyPropertyVM.IsReadonly))
            {
                // The IsReadonly toggle itself stays editable even on a read-only taxonomy;
                // otherwise a locked taxonomy could not be unlocked from the grid. The parent
                // descriptor can still lock it.
                this.isReadonly = false;
                return;
            }

            // Every other property copies the taxonomy's read-only flag as it is now; a later
            // change to the taxonomy does not update this descriptor.
            this.isReadonly = this.value.IsReadonly;
        }
    }

    /// <summary>
    /// Lets a property group holding several taxonomies drive one translation command for all of
    /// them.
    /// </summary>
    public class TaxonomyLanguageSelectionCommandConverter : ICommandConverter
    {
        public ICommand Convert(PropertyItemsGroup group, IEnumerable<ICommand> commands, IServicesProvider servicesProvider)
        {
            if (commands.Any())
            {
                // Collects the taxonomy behind each TaxonomyPropertyVM in the group. The query is
                // deferred, so it is re-evaluated each time the returned command runs or is
                // queried. For a group with two taxonomy items, the wrapped command receives both
                // taxonomies.
                var selected = group.Items.OfType<PropertyEditorTypeDescriptor<TaxonomyPropertyVM>>().Select(x => x.Cast().Taxonomy);
                if (selected.Any())
                {
                    // Only the first supplied command is used; it is called with the taxonomy
                    // sequence as its parameter, which the view model's handlers treat as a
                    // multi-selection.
                    return new LCommand(x => { commands.First().Execute(selected); },
                    x => { return commands.First().CanExecute(selected); });
                }
            }

            // With no commands, or no taxonomy items in the group, a command that can never
            // execute is returned.
            return new LCommand(x => { }, x => { return false; });
        }
    }

    /// <summary>
    /// A view model encapsulating an editable SimTaxonomy for the propert editor
    /// </summary>
    public class TaxonomyPropertyVM : ViewModelBase
    {
        #region MODEL CHANGED

        /// <summary>
        /// List of property changed notification translation. Key: SimTaxonomy property changed notify, Value: List of TaxonomyPropertyVM property changed notify to fire
        /// </summary>
        private static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { nameof(SimTaxonomy.Key), new List<string>(){ nameof(Key) } },
            { nameof(SimTaxonomy.Localization), new List<string>(){ nameof(Name) } },
            { nameof(SimTaxonomy.LocalID), new List<string>(){ nameof(Id) } },
        };

        /// <summary>
        /// PropertyChanged callback for the wrapped SimTaxonomy
        /// </summary>
        /// <param name="sender">The wrapped taxonomy</param>
        /// <param name="e">Event arguments</param>
        private void Taxonomy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only model properties listed in the table raise notifications. For example, a change
            // of SimTaxonomy.LocalID is raised here as Id, while unlisted properties are ignored.
            if (propertyTranslation.ContainsKey(e.PropertyName))
            {
                foreach (var target in propertyTranslation[e.PropertyName])
                {
                    NotifyPropertyChanged(target);
                }
            }
        }

        #endregion

        #region LANGUAGE

        /// <summary>
        /// PropertyChanged callback for the TaxonomyEditorVM
        /// </summary>
        /// <param name="sender">The editorr</param>
        /// <param name="e">Event arguments</param>
        void EditorVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Follows the editor's language choice. The culture is first resolved against the
            // taxonomy's own localizations, so a language the taxonomy lacks is replaced by the
            // culture GetCulture finds.
            if (e.PropertyName == nameof(TaxonomyEditorWidgetVM.SelectedLanguage))
            {
                CultureInfo selectedLanguage = GetCulture(editorVM.SelectedLanguage);
                // The selector and the edited localization are moved to the same culture, so the
                // grid's Name and Description belong to the language the selector shows.
                this.LanguageSelection.SelectedLanguage = selectedLanguage;
                this.localization.UpdateCurrentLocalization(selectedLanguage);
            }
        }

        /// <summary>
        /// The taxonomy wrapped by this view model
        /// </summary>
        private SimTaxonomy taxonomy;
        /// <summary>
        /// The taxonomy wrapped by this view model
        /// </summary>
        [Browsable(false)]
        public SimTaxonomy Taxonomy => taxonomy;

        /// <summary>
        /// Command to move the currently selected localization to another language
        /// </summary>
        [Browsable(false)]
        [CommandConverter(typeof(TaxonomyLanguageSelectionCommandConverter))]
        public ICommand MoveTranslationCommand { get; }
        /// <summary>
        /// Command to duplicate the currently seelcted localization to another language
        /// </summary>
        [Browsable(false)]
        [CommandConverter(typeof(TaxonomyLanguageSelectionCommandConverter))]
        public ICommand DuplicateTranslationCommand { get; }

        /// <summary>
        /// The localization currently being edited
        /// </summary>
        private TaxonomyLocalizationVM localization;

        /// <summary>
        /// A custom editor template for the language select feature
        /// </summary>
        [DisplayName("Languages")]
        [LogicalSortKey("C", "A")]
        [Category("TX_PROP_TAX_CATEGORY_GENERAL")]
        [EditorTemplate("Taxonomy_Language_SelectionControl", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public TaxonomyLanguageSelectionVM LanguageSelection { get; }

        /// <summary>
        /// The taxonomy editor containing this taxonomy
        /// </summary>
        private TaxonomyEditorWidgetVM editorVM;
        /// <summary>
        /// The global service provider
        /// </summary>
        private IServicesProvider serviceProvider;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Indicator, if the current taxonomy is editable or not
        /// </summary>
        [DisplayName("TX_PROP_TAX_READONLY")]
        [LogicalSortKey("Y", "Z")]
        [Category("TX_PROP_CAT_DEBUG")]
        [DebugInfo]
        public bool IsReadonly
        {
            // Reads and writes the taxonomy's flag directly, with no copy kept in this view model.
            get { return this.taxonomy.IsReadonly; }
            set { this.taxonomy.IsReadonly = value; }
        }

        /// <summary>
        /// Indicator, if the current taxonomy can be deleted or not
        /// </summary>
        [DisplayName("TX_PROP_TAX_DELETABLE")]
        [LogicalSortKey("Z", "Z")]
        [Category("TX_PROP_CAT_DEBUG")]
        [DebugInfo]
        public bool IsDeletable
        {
            get { return this.taxonomy.IsDeletable; }
            set { this.taxonomy.IsDeletable = value; }
        }

        /// <summary>
        /// The globally unique id for the taxonomy
        /// </summary>
        [DisplayName("TX_PROP_TAX_KEY")]
        [LogicalSortKey("A", "A")]
        [Category("TX_PROP_TAX_CATEGORY_GENERAL")]
        public string Key
        {
            get { return this.taxonomy.Key; }
            set
            {
                // The comparison avoids writing and notifying when the grid sets the same key
                // again.
                if (this.taxonomy.Key != value)
                {
                    this.taxonomy.Key = value;
                    NotifyPropertyChanged(nameof(Key));
                }
            }
        }

        /// <summary>
        /// The name of the taxonomy in the current localization
        /// </summary>
        [DisplayName("TX_PROP_TAX_NAME")]
        [LogicalSortKey("A", "A")]
        [Category("TX_PROP_TAX_CATEGORY_GENERAL")]
        public string Name
        {
            // Delegates to the localization view model, so edits land in whichever culture was
            // last selected rather than in a fixed language.
            get { return this.localization.Name; }
            set { this.localization.Name = value; }
        }

        /// <summary>
        /// The description of the taxonomy in the current localization
        /// </summary>
        [DisplayName("TX_PROP_TAX_DESCRIPTION")]
        [LogicalSortKey("B", "A")]
        [Category("TX_PROP_TAX_CATEGORY_GENERAL")]
        [EditorTemplate("EditorTemplate_String_Multiline")]
        public string Description
        {
            get { return this.localization.Description; }
            set { this.localization.Description = value; }
        }


        #region PROPERTIES DEBUG

        /// <summary>
        /// Shows only the local part of the taxonomy's id, as text.
        /// </summary>
        [DisplayName("TX_PROP_TAX_ID")]
        [LogicalSortKey("A", "Z")]
        [Category("TX_PROP_CAT_DEBUG")]
        [DebugInfo]
        public string Id => this.taxonomy.Id.LocalId.ToString();

        #endregion

        #endregion

        #region METHODS

        /// <summary>
        /// Creates a new TaxonomyPropertyVM
        /// </summary>
        /// <param name="taxonomy">The wrapped taxonomy</param>
        /// <param name="editorVM">The taxonomy editor containing the taxonomy</param>
        /// <param name="serviceProvider">The global service provider</param>
        public TaxonomyPropertyVM(SimTaxonomy taxonomy, TaxonomyEditorWidgetVM editorVM, IServicesProvider serviceProvider)
        {
            if (taxonomy == null) { throw new ArgumentNullException(nameof(taxonomy)); }
            if (serviceProvider == null) { throw new ArgumentNullException(nameof(serviceProvider)); }

            // Kept for the translation commands, which fetch the language selection service from
            // it.
            this.serviceProvider = serviceProvider;
            this.editorVM = editorVM;
            // Lets the view model follow later language changes; Dispose detaches the handler so
            // the editor stops holding a reference to this instance.
            this.editorVM.PropertyChanged += this.EditorVM_PropertyChanged;

            //Wrap taxonomy
            this.taxonomy = taxonomy;
            // The taxonomy field must be assigned before GetCulture is called below, since
            // GetCulture reads it.
            this.taxonomy.PropertyChanged += Taxonomy_PropertyChanged;

            //Set up the selected language
            CultureInfo selectedLanguage = GetCulture(editorVM.SelectedLanguage);
            // The selector and the localization start on the same resolved culture;
            // EditorVM_PropertyChanged keeps them in step afterwards.
            this.LanguageSelection = new TaxonomyLanguageSelectionVM(taxonomy, selectedLanguage);

            //Wrap localization
            this.localization = new TaxonomyLocalizationVM(taxonomy.Localization, selectedLanguage);
            this.localization.PropertyChanged += Localization_PropertyChanged;

            //Commands
            this.MoveTranslationCommand = new LCommand(x => OnMoveTranslationCommand(x), x => OnMoveTranslationCommand_CanExecute(x));
            // Each command receives either null, meaning this taxonomy only, or a taxonomy
            // sequence from the converter for a multi-selection.
            this.DuplicateTranslationCommand = new LCommand(x => OnDuplicateTranslationCommand(x), x => OnDuplicateTranslationCommand_CanExecute(x));
        }

        #endregion

        /// <summary>
        /// Copies the selected language's localization into a newly chosen language, for this
        /// taxonomy or for each passed taxonomy, then selects the new language.
        /// </summary>
        private void OnDuplicateTranslationCommand(object param)
        {
            if (OnDuplicateTranslationCommand_CanExecute(param))
            {
                ILanguageSelectionService selectionService = this.serviceProvider.GetService<ILanguageSelectionService>();
                // The service is given the existing languages and the UI culture. A null answer,
                // or a language that is already present, ends the command without changes. The
                // presence check uses this taxonomy's languages even when several taxonomies are
                // passed.
                CultureInfo newLanguage = selectionService.SelectLanguage(this.taxonomy.Languages, LocalizationProvider.Instance.UICulture);
                if (newLanguage != null &&
                    !this.taxonomy.Languages.Contains(newLanguage))
                {
                    // The source culture is read from the selector, not from the editor's
                    // language.
                    CultureInfo currentLocalization = this.LanguageSelection.SelectedLanguage;

                    if (param == null)
                    {
                        TaxonomyUtils.DuplicateLanguage(this.taxonomy, currentLocalization, newLanguage);
                    }
                    else
                    {
                        (param as IEnumerable<SimTaxonomy>).ForEach(x => TaxonomyUtils.DuplicateLanguage(x, currentLocalization, newLanguage));
                    }

                    // Switching the selector makes the new copy the language that is shown.
                    this.LanguageSelection.SelectedLanguage = newLanguage;
                }
            }
        }

        private bool OnDuplicateTranslationCommand_CanExecute(object param)
        {
            // Null means this taxonomy only; with a sequence, a single read-only taxonomy disables
            // the command for all of them.
            if (param == null)
            {
                return !this.taxonomy.IsReadonly;
            }
            return !(param as IEnumerable<SimTaxonomy>).Any(x => x.IsReadonly);
        }

        /// <summary>
        /// Works like the duplicate command, but removes the old language afterwards, which turns
        /// the copy into a move to the new language.
        /// </summary>
        private void OnMoveTranslationCommand(object param)
        {
            if (OnMoveTranslationCommand_CanExecute(param))
            {
                ILanguageSelectionService selectionService = this.serviceProvider.GetService<ILanguageSelectionService>();
                CultureInfo newLanguage = selectionService.SelectLanguage(this.taxonomy.Languages, LocalizationProvider.Instance.UICulture);
                if (newLanguage != null &&
                    !this.taxonomy.Languages.Contains(newLanguage))
                {
                    CultureInfo currentLocalization = this.LanguageSelection.SelectedLanguage;

                    if (param == null)
                    {
                        // The old language is removed only when DuplicateLanguage reports success,
                        // so the original text is kept if the copy fails.
                        if (TaxonomyUtils.DuplicateLanguage(this.taxonomy, currentLocalization, newLanguage))
                        {
                            this.taxonomy.Languages.Remove(currentLocalization);
                        }
                    }
                    else
                    {
                        // Each target is handled on its own; a failed copy leaves that target's
                        // old language in place while the other targets are still moved.
                        foreach (var target in param as IEnumerable<SimTaxonomy>)
                        {
                            if (TaxonomyUtils.DuplicateLanguage(target, currentLocalization, newLanguage))
                            {
                                target.Languages.Remove(currentLocalization);
                            }
                        }
                    }

                    this.LanguageSelection.SelectedLanguage = newLanguage;
                }
            }
        }

        private bool OnMoveTranslationCommand_CanExecute(object param)
        {
            if (param == null)
            {
                // Same rule as for duplicating: a null parameter checks only this taxonomy.
                return !this.taxonomy.IsReadonly;
            }
            return !(param as IEnumerable<SimTaxonomy>).Any(x => x.IsReadonly);
        }

        #region LOCALIZATION

        /// <summary>
        /// PropertyChanged callback for the the localization
        /// </summary>
        /// <param name="sender">The localization</param>
        /// <param name="e">Event arguments</param>
        private void Localization_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Name change from the localization is forwarded, and it raises both grid
            // properties; any other change reported by the localization refreshes nothing here.
            if (e.PropertyName == nameof(TaxonomyLocalizationVM.Name))
            {
                this.NotifyPropertyChanged(nameof(Name));
                this.NotifyPropertyChanged(nameof(Description));
            }
        }

        #endregion

        #region DISPOSE

        /// <summary>
        /// Detaches every handler attached in the constructor and disposes the localization view
        /// model. The IsDisposed guard keeps a second call from doing this twice, while the base
        /// class is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                this.taxonomy.PropertyChanged -= Taxonomy_PropertyChanged;
                this.localization.PropertyChanged -= Localization_PropertyChanged;
                this.editorVM.PropertyChanged -= this.EditorVM_PropertyChanged;

                this.localization.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region UTILS

        /// <summary>
        /// Returns the closest culture to the selected culture
        /// </summary>
        private CultureInfo GetCulture(CultureInfo culture)
        {
            // Resolution order: an exact localization entry, then the culture Localize returns,
            // then the first stored entry. For example, a culture the taxonomy has is returned
            // unchanged, while one it lacks yields Localize's non-null pick.
            if (taxonomy.Localization.Entries.TryGetValue(culture, out var localization))
            {
                return localization.Culture;
            }
            else
            {
                SimTaxonomyLocalizationEntry entry = taxonomy.Localization.Localize(culture);
                // When Localize returns no culture, the first stored entry is used. This needs at
                // least one localization entry, because First throws on an empty collection.
                if (entry.Culture != null)
                {
                    return entry.Culture;
                }
                else
                {
                    //Pick first localization
                    return taxonomy.Localization.Entries.Values.First().Culture;
                }
            }
        }

        #endregion
    }
}
