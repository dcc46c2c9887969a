/*
 * Checks SimIdGenerator. NextId numbers objects per location starting at 1 and registers them for
 * lookup by id and type, Remove drops an object from lookup, and Reserve registers an id chosen by
 * the caller.
 */
using SIMULTAN.Data;
using System;
using Xunit;

namespace SIMULTAN.Tests.Foundation
{
    public class IdGeneratorTests
    {
        /// <summary>
        /// A minimal location; only its GlobalID takes part in ids.
        /// </summary>
        private class Location : IReferenceLocation
        {
            public Guid GlobalID { get; } = Guid.NewGuid();
        }

        /// <summary>
        /// Two unrelated object types let a lookup with the wrong type be checked.
        /// </summary>
        private class Item : SimObjectNew { }

        private class OtherItem : SimObjectNew { }

        [Fact]
        public void NextIdCountsPerLocationAndFindsObjects()
        {
            var generator = new SimIdGenerator();
            var project = new Location();
            var first = new Item();
            var second = new Item();

            generator.NextId(first, project);
            generator.NextId(second, project);

            Assert.Equal(new SimId(project.GlobalID, 2), second.Id);
            Assert.Same(project, second.Id.Location);
            Assert.Same(first, generator.GetById<Item>(new SimId(project.GlobalID, 1)));
            // Lookup also checks the type, so an Item's id yields null when asked for an
            // OtherItem.
            Assert.Null(generator.GetById<OtherItem>(first.Id));
            Assert.Null(generator.GetById<Item>(new SimId(Guid.NewGuid(), 1)));

            generator.Remove(first);
            Assert.Null(generator.GetById<Item>(new SimId(project.GlobalID, 1)));
            // Remove only unregisters the object; it keeps its id.
            Assert.Equal(1, first.Id.LocalId);
        }

        [Fact]
        public void ReservedIdsAreKeptAndNotHandedOutAgain()
        {
            var generator = new SimIdGenerator();
            var project = new Location();
            var loaded = new Item();

            generator.Reserve(loaded, new SimId(project, 7));
            var added = new Item();
            generator.NextId(added, project);

            // Reserving local id 7 moves the counter past it, so the next id handed out is 8.
            Assert.Equal(8, added.Id.LocalId);
            // An id already reserved cannot be given to a second object.
            Assert.Throws<ArgumentException>(() => generator.Reserve(new Item(), new SimId(project, 7)));
        }
    }
}
