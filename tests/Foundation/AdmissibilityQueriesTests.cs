/*
 * Checks the name helpers: PropertyNameIsAdmissible returns whether a name is free, otherwise a
 * formatted free alternative, and FindCopyName returns the first unused copy name.
 */
using SIMULTAN.Utils;
using System.Collections.Generic;
using Xunit;

namespace SIMULTAN.Tests.Foundation
{
    public class AdmissibilityQueriesTests
    {
        [Fact]
        public void TakenNamesGetTheFirstFreeFormattedName()
        {
            var taken = new HashSet<string> { "A", "A (copy)", "A (copy 1)", "B", "B_1" };

            Assert.Equal((true, "C"), AdmissibilityQueries.PropertyNameIsAdmissible("C", x => !taken.Contains(x), "{0}_{1}"));
            // B and B_1 are taken, so the first free numbered name is B_2.
            Assert.Equal((false, "B_2"), AdmissibilityQueries.PropertyNameIsAdmissible("B", x => !taken.Contains(x), "{0}_{1}"));

            Assert.Equal("C", "C".FindCopyName(taken.Contains, "{0} (copy)", "{0} (copy {1})"));
            Assert.Equal("B (copy)", "B".FindCopyName(taken.Contains, "{0} (copy)", "{0} (copy {1})"));
            // A, A (copy) and A (copy 1) are taken, so numbering continues at 2.
            Assert.Equal("A (copy 2)", "A".FindCopyName(taken.Contains, "{0} (copy)", "{0} (copy {1})"));
        }
    }
}
