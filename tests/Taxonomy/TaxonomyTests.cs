/*
 * Checks taxonomy behaviour through public calls only: key uniqueness across nested entries, the
 * parent and taxonomy links set when an entry is attached, and delete notices sent to entry
 * references. It also covers equality of references, restoring and looking up default taxonomies,
 * and how entry names fall back from one culture to another.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using System;
using System.Globalization;
using Xunit;

namespace SIMULTAN.Tests.Taxonomy
{
    public class TaxonomyTests
    {
        [Fact]
        public void EntriesAreFoundByKeyAndDeletingOneTellsItsReferences()
        {
            var taxonomies = new SimTaxonomyCollection(null);
            var taxonomy = new SimTaxonomy("tax");
            taxonomies.Add(taxonomy);
            var parent = new SimTaxonomyEntry("parent");
            var child = new SimTaxonomyEntry("child");
            parent.Children.Add(child);
            // The child is added to its parent before the parent joins the taxonomy, yet its key
            // is still registered, so attaching a subtree registers every key in it.
            taxonomy.Entries.Add(parent);

            Assert.True(taxonomy.IsKeyInUse("child"));
            Assert.Same(taxonomy, child.Taxonomy);
            Assert.Same(parent, child.Parent);
            // Keys must be unique across the whole taxonomy, so a duplicate of a nested key fails
            // even at top level.
            Assert.Throws<ArgumentException>(() => taxonomy.Entries.Add(new SimTaxonomyEntry("child")));
            // Renaming an entry to a key already in use is refused the same way as adding one.
            Assert.Throws<ArgumentException>(() => parent.Key = "child");

            SimTaxonomyEntry deleted = null;
            var reference = new SimTaxonomyEntryReference(child);
            reference.SetDeleteAction(x => deleted = x);
            // Removing the parent also removes its child, which fires the child's delete action.
            taxonomy.Entries.Remove(parent);

            Assert.Same(child, deleted);
            Assert.Null(reference.Target);
            // The removed child's key is released again.
            Assert.False(taxonomy.IsKeyInUse("child"));
        }

        [Fact]
        public void ReferencesToTheSameEntryCompareEqual()
        {
            var entry = new SimTaxonomyEntry("e");
            var reference = new SimTaxonomyEntryReference(entry);

            // Two references built separately compare equal because they point at the same entry.
            Assert.True(reference == new SimTaxonomyEntryReference(entry));
            Assert.False(reference != new SimTaxonomyEntryReference(entry));
        }

        [Fact]
        public void DefaultTaxonomiesAreLookedUpByKey()
        {
            var taxonomies = new SimTaxonomyCollection(null);
            taxonomies.RestoreDefaultTaxonomies();
            // The second restore leaves the count unchanged, so restoring adds nothing that is
            // already there.
            taxonomies.RestoreDefaultTaxonomies();

            Assert.Equal(2, taxonomies.Count);
            Assert.Equal("undefined", SimDefaultSlotKeys.GetDefaultSlot(taxonomies, "undefined").Key);
            Assert.Equal("din", ReservedParameterKeys.GetReservedParameter(taxonomies, "din").Key);
            // An unknown key throws instead of returning null.
            Assert.Throws<ArgumentException>(() => SimDefaultSlotKeys.GetDefaultSlot(taxonomies, "nothing"));
        }

        [Fact]
        public void LocalizationFallsBackToTheSameLanguageThenToInvariant()
        {
            var taxonomy = new SimTaxonomy("tax");
            var entry = new SimTaxonomyEntry("e");
            taxonomy.Entries.Add(entry);
            entry.Localization.SetLanguage(new CultureInfo("de"), "Wand", "");
            entry.Localization.SetLanguage(CultureInfo.InvariantCulture, "wall", "");

            // A German regional culture with no entry of its own falls back to plain German.
            Assert.Equal("Wand", entry.Localization.Localize(new CultureInfo("de-AT")).Name);
            Assert.Equal("wall", entry.Localization.Localize(new CultureInfo("fr")).Name);
            Assert.Contains(new CultureInfo("de"), taxonomy.Languages);
            // Setting a language on an entry adds it to the taxonomy, whose own name in that
            // language stays empty.
            Assert.Equal("", taxonomy.Localization.Entries[new CultureInfo("de")].Name);

            // Without the invariant language in the taxonomy, a culture that has no match gets no
            // valid fallback.
            taxonomy.Languages.Remove(CultureInfo.InvariantCulture);
            Assert.False(entry.Localization.Localize(new CultureInfo("fr")).IsValid);
        }
    }
}
