/*
 * Pairs a taxonomy entry with its display name for binding; DisplayName is read from Entry on each
 * access, so replacing Entry changes the text.
 */
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Utils;

namespace ComponentBuilder.ViewNEW.Components.Parameters
{
    public class SimTaxonomyEntryVM
    {
        public SimTaxonomyEntry Entry { get; set; }

        public string DisplayName => Entry.GetDisplayName();

        public SimTaxonomyEntryVM(SimTaxonomyEntry entry)
        {
            this.Entry = entry;
        }
    }
}
