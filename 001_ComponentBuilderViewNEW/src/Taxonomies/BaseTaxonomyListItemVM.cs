using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ComponentBuilder.ViewNEW.Taxonomies
{
    /// <summary>
    /// Abstract base class for all taxonomy list view models
    /// </summary>
    public abstract class BaseTaxonomyListItemVM : BaseTreeViewItemVM, IDisposable
    {
        /// <summary>
        /// The underlying taxonomy model
        /// </summary>
        public abstract SimTaxonomy Taxonomy { get; }

        /// <summary>
        /// Indicates if this taxonomy model is read-only
        /// </summary>
        public virtual bool IsReadonly => TaxonomyEditorVM.IsReadonly;

        // Commands
        /// <summary>
        /// Adds a new taxonomy entry
        /// </summary>
        public LCommand AddTaxonomyEntryCommand => TaxonomyEditorVM.AddTaxonomyEntryCommand;

        /// <summary>
        /// Removes a selected taxonomy entry
        /// </summary>
        public LCommand RemoveTaxonomyEntryCommand => TaxonomyEditorVM.RemoveTaxonomyEntryCommand;

        /// <summary>
        /// All child entries
        /// </summary>
        public ObservableCollection<TaxonomyListEntryVM> Entries { get; }

        /// <summary>
        /// Gets the selected <see cref="TaxonomyListEntryVM"/>(s)
        /// </summary>
        /// <param name="resultList">List where the selected entries are added</param>
        public abstract void GetSelectedChildren(IList<BaseTaxonomyListItemVM> resultList);
        /// <summary>
        /// Determines if the <see cref="SimData"/> within the <paramref name="data"/> can
        /// be accepted and is added as <see cref="SimTaxonomyLocalizationEntry"/>
        /// </summary>
        /// <param name="data">Data object with the <see cref="SimData"/></param>
        /// <returns>Tuple with
        /// <para>1: The object that handles the drop (or null if no drop is possible)</para>
        /// <para>2: The allowed drop effects</para>
        /// <para>3: A short string describing the drop action</para></returns>
        public abstract (object, DragDropEffects, string) AcceptsDrop(IDataObject data);
        /// <summary>
        /// Handles the drop of <see cref="SimData"/>
        /// </summary>
        /// <param name="data">Data object with the <see cref="SimData"/></param>
        /// <param name="effect">Drop effect</param>
        public abstract void Drop(IDataObject data, DragDropEffects effect);
        /// <summary>
        /// Notifies the VM that the display language has changed
        /// </summary>
        public abstract void NotifyDisplayLanguageChanged();

        /// <summary>
        /// Removes this taxonomy model from the taxonomy data bank.
        /// </summary>
        internal abstract void Remove();


        /// <summary>
        /// Gets the services of the application
        /// </summary>
        public IServicesProvider ServiceProvider { get; private set; }

        /// <summary>
        /// Gets the VM that contains this object
        /// </summary>
        public TaxonomyEditorWidgetVM TaxonomyEditorVM { get; set; }

        /// <summary>
        /// Gets the parent item.
        /// </summary>
        public BaseTaxonomyListItemVM ParentVM { get; private set; }


        /// <summary>
        /// Creates a new <see cref="BaseTaxonomyListItemVM"/>
        /// </summary>
        /// <param name="serviceProvider">The services of the application</param>
        public BaseTaxonomyListItemVM(IServicesProvider serviceProvider, TaxonomyEditorWidgetVM taxonomyEditorVM, BaseTaxonomyListItemVM parentVM)
        {
            // Only the service provider is checked; the editor VM and parent may be null, for
            // example for a top-level item.
            if (serviceProvider == null)
                throw new ArgumentNullException(nameof(serviceProvider));

            // Entries is created here and never replaced, so bindings to it stay valid for the
            // life of the item.
            this.Entries = new ObservableCollection<TaxonomyListEntryVM>();
            this.ServiceProvider = serviceProvider;
            this.TaxonomyEditorVM = taxonomyEditorVM;
            this.ParentVM = parentVM;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Always passes true; derived classes release their subscriptions in Dispose(bool).
            Dispose(true);
        }

        /// <inheritdoc/>
        public virtual void Dispose(bool disposing)
        {
            // Overrides must call this base method, otherwise IsDisposed stays false.
            IsDisposed = true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }
    }
}
