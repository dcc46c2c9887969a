using ComponentBuilder.ViewNEW.MainWindowContent;
using Microsoft.Win32;
using SIMULTAN;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Localize;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// View model of the taxonomy editor widget: lists the taxonomies of a project with their entries and edits them
    /// </summary>
    [ContextRibbonGroup("PART_Contextual_Taxonomies")]
    public class TaxonomyEditorWidgetVM : BaseDockWidgetVM
    {
        #region PROPERTIES

        /// <summary>
        /// The taxonomies shown in this widget
        /// </summary>
        public SimTaxonomyCollection TaxonomyCollection { get; }

        /// <summary>
        /// The view models of the taxonomies
        /// </summary>
        public ObservableCollection<TaxonomyListTaxonomyVM> Taxonomies { get; }

        /// <summary>
        /// A sorted and filtered view of the taxonomies
        /// </summary>
        public ICollectionView TaxonomiesView { get; }

        /// <summary>
        /// Indicates if the taxonomies can be edited in this widget
        /// </summary>
        public bool IsReadonly { get; }

        /// <summary>
        /// The language in which the taxonomies and entries are displayed
        /// </summary>
        public CultureInfo SelectedLanguage
        {
            get { return selectedLanguage; }
            set
            {
                if (value != null && selectedLanguage != value)
                {
                    selectedLanguage = value;
                    NotifyPropertyChanged(nameof(SelectedLanguage));
                    Taxonomies.ForEach(x => x.NotifyDisplayLanguageChanged());
                }
            }
        }
        private CultureInfo selectedLanguage;

        /// <summary>
        /// The selected taxonomies and taxonomy entries
        /// </summary>
        public List<BaseTaxonomyListItemVM> SelectedTaxonomyEntries { get; private set; } = new List<BaseTaxonomyListItemVM>();

        #endregion

        #region COMMANDS

        /// <summary>
        /// Adds a new taxonomy
        /// </summary>
        public LCommand AddTaxonomyCommand { get; }
        /// <summary>
        /// Adds a new entry below the selected taxonomy or entry
        /// </summary>
        public LCommand AddTaxonomyEntryCommand { get; }
        /// <summary>
        /// Removes the selected taxonomies and entries
        /// </summary>
        public LCommand RemoveTaxonomyEntryCommand { get; }
        /// <summary>
        /// Imports taxonomies from a taxonomy file
        /// </summary>
        public LCommand ImportTaxonomiesCommand { get; }
        /// <summary>
        /// Exports the selected taxonomies into a taxonomy file
        /// </summary>
        public LCommand ExportTaxonomiesCommand { get; }
        /// <summary>
        /// Restores the default taxonomies of the project
        /// </summary>
        public LCommand RestoreDefaultTaxonomiesCommand { get; }

        #endregion

        private MainWindowVM mainWindowVM;
        private IFilter currentFilter;
        private Regex currentHighlightRegex;

        /// <summary>
        /// Creates a new <see cref="TaxonomyEditorWidgetVM"/>
        /// </summary>
        /// <param name="taxonomies">The taxonomies to display and edit</param>
        /// <param name="mainWindowVM">The main window</param>
        /// <param name="serviceProvider">The services of the application</param>
        /// <param name="isReadonly">When True, the taxonomies can only be looked at and selected</param>
        public TaxonomyEditorWidgetVM(SimTaxonomyCollection taxonomies, MainWindowVM mainWindowVM, IServicesProvider serviceProvider, bool isReadonly = false)
            : base("TaxonomyEditor", serviceProvider)
        {
            if (taxonomies == null) { throw new ArgumentNullException(nameof(taxonomies)); }

            SupportsReopen = true;
            Title = Lang.TX_TITLE;

            this.TaxonomyCollection = taxonomies;
            this.mainWindowVM = mainWindowVM;
            this.IsReadonly = isReadonly;
            this.selectedLanguage = LocalizationProvider.Instance.UICulture;

            this.AddTaxonomyCommand = new LCommand(x => OnAddTaxonomy(), x => !IsReadonly);
            this.AddTaxonomyEntryCommand = new LCommand(x => OnAddTaxonomyEntry(), x => CanAddTaxonomyEntry());
            this.RemoveTaxonomyEntryCommand = new LCommand(x => OnRemoveTaxonomyEntries(), x => CanRemoveTaxonomyEntries());
            this.ImportTaxonomiesCommand = new LCommand(x => OnImportTaxonomies(), x => !IsReadonly);
            this.ExportTaxonomiesCommand = new LCommand(x => OnExportTaxonomies(), x => OnExportTaxonomies_CanExecute());
            this.RestoreDefaultTaxonomiesCommand = new LCommand(x => this.TaxonomyCollection.RestoreDefaultTaxonomies(), x => !IsReadonly);

            this.Taxonomies = new ObservableCollection<TaxonomyListTaxonomyVM>();
            this.TaxonomiesView = CollectionViewSource.GetDefaultView(this.Taxonomies);
            this.TaxonomiesView.SortDescriptions.Add(new SortDescription(nameof(TaxonomyListTaxonomyVM.Localization) + "." + nameof(TaxonomyLocalizationVM.SortName), ListSortDirection.Ascending));
            this.TaxonomiesView.Filter = x => x is TaxonomyListTaxonomyVM vm && vm.IsMatch;

            foreach (var taxonomy in this.TaxonomyCollection)
                this.Taxonomies.Add(new TaxonomyListTaxonomyVM(taxonomy, ServiceProvider, this));
            this.TaxonomyCollection.CollectionChanged += TaxonomyCollection_CollectionChanged;
        }

        #region MODEL CHANGED

        private void TaxonomyCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.Taxonomies.ForEach(x => x.Dispose());
                this.Taxonomies.Clear();
                foreach (var taxonomy in this.TaxonomyCollection)
                    this.Taxonomies.Add(new TaxonomyListTaxonomyVM(taxonomy, ServiceProvider, this));
                return;
            }

            if (e.OldItems != null)
            {
                foreach (var taxonomy in e.OldItems.Cast<SimTaxonomy>())
                {
                    var taxonomyVM = this.Taxonomies.FirstOrDefault(x => x.Taxonomy == taxonomy);
                    if (taxonomyVM != null)
                    {
                        this.Taxonomies.Remove(taxonomyVM);
                        taxonomyVM.Dispose();
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (var taxonomy in e.NewItems.Cast<SimTaxonomy>())
                    this.Taxonomies.Add(new TaxonomyListTaxonomyVM(taxonomy, ServiceProvider, this));
            }
        }

        #endregion

        #region SELECTION

        /// <summary>
        /// Collects the selected items after the selection of the tree has changed and shows their properties
        /// </summary>
        /// <param name="reason">The reason for the selection change</param>
        public void SelectionChanged(MultiSelectionChangedReason reason)
        {
            var selected = new List<BaseTaxonomyListItemVM>();
            this.Taxonomies.ForEach(x => x.GetSelectedChildren(selected));
            this.SelectedTaxonomyEntries = selected;
            NotifyPropertyChanged(nameof(SelectedTaxonomyEntries));

            this.AddTaxonomyEntryCommand.RaiseExecuteChanged();
            this.RemoveTaxonomyEntryCommand.RaiseExecuteChanged();
            this.ExportTaxonomiesCommand.RaiseExecuteChanged();

            var selectedTaxonomies = selected.OfType<TaxonomyListTaxonomyVM>().ToList();
            var selectedEntries = selected.OfType<TaxonomyListEntryVM>().ToList();
            var groups = new List<PropertyItemsGroup>();
            if (!IsReadonly && selectedTaxonomies.Count > 0)
            {
                groups.Add(new PropertyItemsGroup(Lang.TX_TITLE, "taxonomygroup",
                        selectedTaxonomies.Select(x => new PropertyEditorTypeDescriptor<TaxonomyPropertyVM>(new TaxonomyPropertyVM(x.Taxonomy, this, ServiceProvider),
                            (prop, val) => new TaxonomyPropertyDescriptor(prop, val)))));
            }
            // Entries of a read-only taxonomy are shown, but cannot be changed
            if (!IsReadonly && selectedEntries.Count > 0)
            {
                groups.Add(new PropertyItemsGroup(Lang.CM_PROP_PARAMETER_TAXONOMY_ENTRY, "taxonomyentrygroup",
                        selectedEntries.Select(x => new PropertyEditorTypeDescriptor<TaxonomyEntryPropertyVM>(new TaxonomyEntryPropertyVM(x),
                            (prop, val) => x.IsReadonly ? new ReadonlyPropertyDescriptor(prop) : new BaseModifierPropertyDescriptor(prop)))));
            }
            PropertyGroups = groups.Count > 0 ? groups : null;
        }

        /// <summary>
        /// Returns True when the selection may be dragged (only entries of editable taxonomies can be moved)
        /// </summary>
        /// <returns>True when dragging may start</returns>
        public bool CanDrag()
        {
            return !IsReadonly && this.SelectedTaxonomyEntries.OfType<TaxonomyListEntryVM>().Any(x => !x.IsReadonly);
        }

        /// <summary>
        /// Returns the view models from the taxonomy down to the view model of an entry
        /// </summary>
        /// <param name="entry">The entry</param>
        /// <returns>The taxonomy view model, the view models of the ancestors of the entry and the one of the entry, or null
        /// when the entry is not shown here</returns>
        public List<BaseTaxonomyListItemVM> GetVMHierarchy(SimTaxonomyEntry entry)
        {
            var path = new List<SimTaxonomyEntry>();
            for (var current = entry; current != null; current = current.Parent)
                path.Insert(0, current);

            var taxonomyVM = this.Taxonomies.FirstOrDefault(x => x.Taxonomy == entry.Taxonomy);
            if (taxonomyVM == null)
                return null;

            var result = new List<BaseTaxonomyListItemVM> { taxonomyVM };
            BaseTaxonomyListItemVM currentVM = taxonomyVM;
            foreach (var step in path)
            {
                currentVM = currentVM.Entries.FirstOrDefault(x => x.TaxonomyEntry == step);
                if (currentVM == null)
                    return null;
                result.Add(currentVM);
            }

            return result;
        }

        #endregion

        #region FILTER

        /// <summary>
        /// Filters the taxonomy tree
        /// </summary>
        /// <param name="filter">The filter, null shows everything</param>
        /// <param name="highlightRegex">The regular expression for highlighting matched entries</param>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            this.currentFilter = filter;
            this.currentHighlightRegex = highlightRegex;

            this.Taxonomies.ForEach(x => x.Filter(currentFilter, currentHighlightRegex));
            this.TaxonomiesView.Refresh();
        }

        #endregion

        #region EDITING

        private void OnAddTaxonomy()
        {
            var taxonomy = new SimTaxonomy(this.TaxonomyCollection.GetNewTaxonomyKey());
            taxonomy.Languages.Add(this.SelectedLanguage);
            taxonomy.Localization.SetLanguage(this.SelectedLanguage, taxonomy.Key, "");
            this.TaxonomyCollection.Add(taxonomy);
        }

        private bool CanAddTaxonomyEntry()
        {
            return !IsReadonly && this.SelectedTaxonomyEntries.Count == 1 && !this.SelectedTaxonomyEntries[0].IsReadonly;
        }

        private void OnAddTaxonomyEntry()
        {
            if (!CanAddTaxonomyEntry())
                return;

            var parent = this.SelectedTaxonomyEntries[0];
            var entry = new SimTaxonomyEntry(parent.Taxonomy.GetNewEntryKey());

            // The entry is named in every language of the taxonomy before it is added, so that its view model finds a localization
            var languages = parent.Taxonomy.Languages.Count > 0 ? parent.Taxonomy.Languages.ToList() : new List<CultureInfo> { this.SelectedLanguage };
            languages.ForEach(x => entry.Localization.SetLanguage(x, entry.Key, ""));

            if (parent is TaxonomyListEntryVM parentEntry)
                parentEntry.TaxonomyEntry.Children.Add(entry);
            else
                parent.Taxonomy.Entries.Add(entry);

            parent.IsExpanded = true;
        }

        private bool CanRemoveTaxonomyEntries()
        {
            return !IsReadonly && this.SelectedTaxonomyEntries.Count > 0 &&
                this.SelectedTaxonomyEntries.All(x => x is TaxonomyListEntryVM ? !x.IsReadonly : x.Taxonomy.IsDeletable);
        }

        private void OnRemoveTaxonomyEntries()
        {
            if (!CanRemoveTaxonomyEntries())
                return;

            // Entries below a removed taxonomy or entry go with it
            var selected = this.SelectedTaxonomyEntries.ToList();
            foreach (var item in selected.Where(x => !HasSelectedAncestor(x, selected)))
                item.Remove();

            SelectionChanged(MultiSelectionChangedReason.Nothing);
        }

        private static bool HasSelectedAncestor(BaseTaxonomyListItemVM item, List<BaseTaxonomyListItemVM> selected)
        {
            for (var current = item.ParentVM; current != null; current = current.ParentVM)
            {
                if (selected.Contains(current))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a taxonomy from the project
        /// </summary>
        /// <param name="taxonomyVM">The view model of the taxonomy</param>
        public void RemoveTaxonomy(TaxonomyListTaxonomyVM taxonomyVM)
        {
            if (!IsReadonly && taxonomyVM.Taxonomy.IsDeletable)
                this.TaxonomyCollection.Remove(taxonomyVM.Taxonomy);
        }

        /// <summary>
        /// Moves taxonomy entries below a taxonomy or an entry of the same taxonomy
        /// </summary>
        /// <param name="entries">The entries to move</param>
        /// <param name="target">The new parent (a taxonomy or an entry)</param>
        public void MoveTaxonomyEntries(IEnumerable<SimTaxonomyEntry> entries, BaseTaxonomyListItemVM target)
        {
            var toMove = entries.ToList();
            // An entry whose ancestor moves as well stays below that ancestor
            toMove = toMove.Where(x => !toMove.Any(y => y != x && IsAncestor(y, x))).ToList();

            foreach (var entry in toMove)
            {
                if (entry.Parent != null)
                    entry.Parent.Children.Remove(entry);
                else
                    entry.Taxonomy.Entries.Remove(entry);

                if (target is TaxonomyListEntryVM targetEntry)
                    targetEntry.TaxonomyEntry.Children.Add(entry);
                else
                    target.Taxonomy.Entries.Add(entry);
            }

            target.IsExpanded = true;
        }

        private static bool IsAncestor(SimTaxonomyEntry ancestor, SimTaxonomyEntry entry)
        {
            for (var current = entry.Parent; current != null; current = current.Parent)
            {
                if (current == ancestor)
                    return true;
            }
            return false;
        }

        #endregion

        #region IMPORT/EXPORT

        private void OnImportTaxonomies()
        {
            var dialog = new OpenFileDialog { Filter = Lang.TAX_TAXONOMY_IMPORT_FILTER };
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    ProjectExportImport.ImportTaxonomies(this.TaxonomyCollection, new FileInfo(dialog.FileName));
                }
                catch (Exception e)
                {
                    ServiceProvider.GetService<IMessageService>()?.ShowMessage(e.Message, Lang.TAX_TAXONOMY_IMPORT_ERROR, MessageType.Error);
                }
            }
        }

        /// <summary>
        /// Exports the selected taxonomies into a taxonomy file the user picks
        /// </summary>
        public void OnExportTaxonomies()
        {
            if (!OnExportTaxonomies_CanExecute())
                return;

            var dialog = new SaveFileDialog { OverwritePrompt = true, Filter = Lang.TAX_TAXONOMY_EXPORT_FILTER };
            if (dialog.ShowDialog() == true)
            {
                try
                {
                    var taxonomies = this.SelectedTaxonomyEntries.Select(x => x.Taxonomy).Distinct().ToList();
                    ProjectExportImport.ExportTaxonomies(new FileInfo(dialog.FileName), taxonomies);
                }
                catch (Exception e)
                {
                    ServiceProvider.GetService<IMessageService>()?.ShowMessage(e.Message, Lang.TAX_TAXONOMY_EXPORT, MessageType.Error);
                }
            }
        }

        /// <summary>
        /// Returns True when taxonomies are selected that can be exported
        /// </summary>
        /// <returns>True when the export can run</returns>
        public bool OnExportTaxonomies_CanExecute()
        {
            return this.SelectedTaxonomyEntries.OfType<TaxonomyListTaxonomyVM>().Any();
        }

        #endregion

        #region DISPOSE

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                this.TaxonomyCollection.CollectionChanged -= TaxonomyCollection_CollectionChanged;
                this.Taxonomies.ForEach(x => x.Dispose());
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
