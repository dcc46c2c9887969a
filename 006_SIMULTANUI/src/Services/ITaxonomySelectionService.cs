using SIMULTAN.Data.Taxonomy;
using System.Collections.Generic;
using System.Windows;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Lets the user choose taxonomies of the project
    /// </summary>
    public interface ITaxonomySelectionService
    {
        /// <summary>
        /// Asks the user for a taxonomy
        /// </summary>
        /// <param name="currentSelection">The taxonomy selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen taxonomy, or null when the user cancelled</returns>
        SimTaxonomy SelectTaxonomy(SimTaxonomy currentSelection = null, Window owner = null);

        /// <summary>
        /// Asks the user for several taxonomies
        /// </summary>
        /// <param name="currentSelection">The taxonomy selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen taxonomies, or null when the user cancelled</returns>
        IEnumerable<SimTaxonomy> SelectTaxonomies(SimTaxonomy currentSelection = null, Window owner = null);
    }

    /// <summary>
    /// Lets the user choose entries of the taxonomies of the project
    /// </summary>
    public interface ITaxonomyEntrySelectionService
    {
        /// <summary>
        /// Asks the user for a taxonomy entry
        /// </summary>
        /// <param name="currentSelection">The entry selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen entry, or null when the user cancelled</returns>
        SimTaxonomyEntry SelectTaxonomyEntry(SimTaxonomyEntry currentSelection = null, Window owner = null);

        /// <summary>
        /// Asks the user for several taxonomy entries
        /// </summary>
        /// <param name="currentSelection">The entry selected at first, or null</param>
        /// <param name="owner">The window the dialog belongs to. When null, the service's own window is used</param>
        /// <returns>The chosen entries, or null when the user cancelled</returns>
        IEnumerable<SimTaxonomyEntry> SelectTaxonomyEntries(SimTaxonomyEntry currentSelection = null, Window owner = null);
    }
}
