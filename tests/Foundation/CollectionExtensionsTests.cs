/*
 * Checks collection helpers: HandleCollectionChanged replays each change event of an observable
 * model list onto a parallel list through a mapping function, and ArgMin and SkipLast query plain
 * lists.
 */
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Foundation
{
    public class CollectionExtensionsTests
    {
        [Fact]
        public void HandleCollectionChangedMirrorsModelChanges()
        {
            var models = new ObservableCollection<int> { 1, 2 };
            var viewModels = models.Select(x => x.ToString()).ToList();
            // The handler maps new items with ToString, so both lists stay equal through add,
            // insert, remove, replace and move.
            models.CollectionChanged += (s, e) => e.HandleCollectionChanged<int, string>(viewModels, x => x.ToString());

            models.Add(3);
            models.Insert(0, 0);
            models.RemoveAt(2);
            models[1] = 5;
            models.Move(0, 2);
            Assert.Equal(models.Select(x => x.ToString()), viewModels);

            // Clear raises a reset, which also empties the mirrored list.
            models.Clear();
            Assert.Empty(viewModels);
        }

        [Fact]
        public void ArgMinAndSkipLast()
        {
            var values = new List<string> { "ccc", "a", "bb", "d" };

            // The result is element, key and index: "a" has the smallest length, 1, at index 1.
            Assert.Equal(("a", 1, 1), values.ArgMin(x => x.Length));
            // An empty list gives index -1.
            Assert.Equal(-1, new List<string>().ArgMin(x => x.Length).Item3);
            // SkipLast(2) drops the last two elements, "bb" and "d".
            Assert.Equal(new[] { "ccc", "a" }, values.SkipLast(2));
        }
    }
}
