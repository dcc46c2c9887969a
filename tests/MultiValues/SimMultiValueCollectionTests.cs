/*
 * Tests the project's value collection. Adding fields gives them ids and their Factory. A field
 * can belong to only one collection. RemoveUnused deletes only those candidates that no component
 * parameter points to. A second test checks that the offset parameters of a table pointer shift
 * which cell the parameter reads.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.MultiValues
{
    public class SimMultiValueCollectionTests
    {
        /// <summary>
        /// Builds a 1 by 1 table holding the value 1.
        /// </summary>
        private static SimMultiValueBigTable CreateTable(string name)
        {
            return new SimMultiValueBigTable(name, "x", "y", new[] { new SimMultiValueBigTableHeader("c", "") },
                new[] { new SimMultiValueBigTableHeader("r", "") }, new List<List<double>> { new List<double> { 1 } });
        }

        [Fact]
        public void AddGivesIdsAndRemoveUnusedKeepsReferencedFields()
        {
            var data = new ProjectData(null, null);
            var used = CreateTable("used");
            var unused = CreateTable("unused");
            data.ValueManager.Add(used);
            data.ValueManager.Add(unused);

            Assert.Same(data.ValueManager, used.Factory);
            Assert.NotEqual(SimId.Empty, used.Id);
            Assert.NotEqual(used.Id, unused.Id);
            // The new id is also registered with the project's IdGenerator.
            Assert.Same(unused, data.IdGenerator.GetById<SimMultiValue>(unused.Id));
            // A field can only be part of one collection
            Assert.Throws<ArgumentException>(() => new ProjectData(null, null).ValueManager.Add(used));

            var components = new SimComponentCollection(data);
            var component = new SimComponent();
            var parameter = new SimDoubleParameter("p", "u", 0.0);
            component.Parameters.Add(parameter);
            components.Add(component);
            // The pointer from the parameter makes used referenced, while nothing points to
            // unused.
            parameter.ValueSource = used.CreateNewPointer();

            // Both fields are candidates, but only unused is removed. It loses its Factory and its
            // id registration.
            data.ValueManager.RemoveUnused(components, new SimMultiValue[] { used, unused });

            Assert.Equal(new[] { used }, data.ValueManager);
            Assert.Null(unused.Factory);
            Assert.Null(data.IdGenerator.GetById<SimMultiValue>(unused.Id));
        }
    
        [Fact]
        public void OffsetParametersMoveThePointer()
        {
            var data = new ProjectData(null, null);
            // The default taxonomies are restored before the offset parameters are created,
            // because those are later found by a reserved taxonomy entry.
            data.Taxonomies.RestoreDefaultTaxonomies();
            var table = new SimMultiValueBigTable("T", "x", "y",
                new[] { new SimMultiValueBigTableHeader("c1", ""), new SimMultiValueBigTableHeader("c2", "") },
                new[] { new SimMultiValueBigTableHeader("r1", ""), new SimMultiValueBigTableHeader("r2", "") },
                new List<List<double>> { new List<double> { 1, 2 }, new List<double> { 3, 4 } });
            data.ValueManager.Add(table);

            var components = new SimComponentCollection(data);
            var component = new SimComponent();
            components.Add(component);
            var parameter = new SimDoubleParameter("p", "u", 0.0);
            component.Parameters.Add(parameter);
            // The pointer starts at cell (0, 0), so the parameter reads 1.
            var pointer = new SimMultiValueBigTableParameterSource(table, 0, 0);
            parameter.ValueSource = pointer;

            // A guest may not create the pointer parameters, while an administrator can. The two
            // offset parameters bring the component to 3 parameters.
            Assert.Throws<UnauthorizedAccessException>(() =>
                pointer.CreateValuePointerParameters(new SimUser(Guid.NewGuid(), "guest", null, null, SimUserRole.Guest)));
            pointer.CreateValuePointerParameters(new SimUser(Guid.NewGuid(), "admin", null, null, SimUserRole.Administrator));
            Assert.Equal(3, component.Parameters.Count);
            Assert.Equal(1.0, parameter.Value);

            var rowOffset = component.Parameters.OfType<SimDoubleParameter>().Single(x => x.HasReservedTaxonomyEntry(ReservedParameterKeys.MVBT_OFFSET_Y));
            // A row offset of 1 moves the pointer from (0, 0) to (1, 0), which holds 3.
            rowOffset.Value = 1.0;
            Assert.Equal(3.0, parameter.Value);
        }
    }
}
