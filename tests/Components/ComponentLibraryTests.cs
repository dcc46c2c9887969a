/*
 * Round-trips components through an XML file with ComponentSerializer and ProjectExportImport,
 * reading them into a second project whose taxonomies are separate objects. Each test instance
 * gets its own uniquely named temporary file, which Dispose deletes if a test wrote it. The tests
 * check that names, slots, children, parameters with their units, calculations, references, ids
 * and instance values come back. They also check that slot entries resolve to the reading
 * project's own taxonomy entries.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Components;
using SIMULTAN.Serializer.Projects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Components
{
    public class ComponentLibraryTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the name keeps each test instance's file apart from the others.
        /// </summary>
        private readonly FileInfo file = new FileInfo(Path.Combine(Path.GetTempPath(), "components_" + Guid.NewGuid().ToString("N") + ".xml"));

        public void Dispose()
        {
            if (File.Exists(file.FullName))
                file.Delete();
        }

        [Fact]
        public void ComponentsLoadBackIntoAnotherProject()
        {
            var source = new ProjectData(null, null);
            source.Taxonomies.RestoreDefaultTaxonomies();
            var slot = SimDefaultSlotKeys.GetDefaultSlot(source.Taxonomies, SimDefaultSlotKeys.Undefined);

            var root = new SimComponent { Name = "wall", Description = "outer wall" };
            root.Slots.Add(new SimTaxonomyEntryReference(slot));
            var area = new SimDoubleParameter("A", "m²", 12.5);
            var cost = new SimDoubleParameter("cost", "€", 0.0) { Propagation = SimInfoFlow.Output };
            root.Parameters.Add(area);
            root.Parameters.Add(cost);
            root.Calculations.Add(new SimCalculation("A * 20", "costs", new Dictionary<string, SimDoubleParameter> { { "A", area } },
                new Dictionary<string, SimDoubleParameter> { { "out", cost } }));
            // The child goes into extension "0" of the same default slot entry that the root uses
            // as its own slot.
            root.Components.Add(new SimChildComponentEntry(new SimSlot(slot, "0"), new SimComponent { Name = "layer" }));
            source.Components.Add(root);

            ComponentSerializer.Write(file, source.Components);

            var target = new ProjectData(null, null);
            target.Taxonomies.RestoreDefaultTaxonomies();
            // The target's default taxonomies were restored on their own, and reading into them
            // yields exactly one root component.
            var read = ComponentSerializer.Read(file, target.Components, false).Single();

            Assert.Equal("wall", read.Name);
            // The slot resolves to the target project's own default entry, not the source one, so
            // the read component does not point back into the source project.
            Assert.Same(SimDefaultSlotKeys.GetDefaultSlot(target.Taxonomies, SimDefaultSlotKeys.Undefined), read.Slots[0].Target);
            Assert.Equal("layer", read.Components.Single().Component.Name);
            var readArea = (SimDoubleParameter)read.Parameters.Single(x => x.NameTaxonomyEntry.Text == "A");
            Assert.Equal(12.5, readArea.Value);
            Assert.Equal("m²", readArea.Unit);

            // The calculation is bound to the read parameters, so it works in the new project
            read.ExecuteAllCalculationChains();
            // A * 20 with A = 12.5 gives 250 in the read cost parameter, while the source cost
            // stays 0, so running the chain touched only the read component.
            Assert.Equal(250.0, ((SimDoubleParameter)read.Parameters.Single(x => x.NameTaxonomyEntry.Text == "cost")).Value);
            Assert.Equal(0.0, cost.Value);
        }

        [Fact]
        public void LibraryTakesAlongTheTaxonomiesItsComponentsUse()
        {
            var source = new ProjectData(null, null);
            var taxonomy = new SimTaxonomy("walls");
            source.Taxonomies.Add(taxonomy);
            taxonomy.Entries.Add(new SimTaxonomyEntry("outer"));
            var component = new SimComponent { Name = "wall" };
            component.Slots.Add(new SimTaxonomyEntryReference(taxonomy.Entries[0]));
            source.Components.Add(component);
            // Only the given component is exported, and the walls taxonomy it uses for its slot
            // goes into the same file.
            ProjectExportImport.ExportComponentLibrary(file, source, new[] { component });

            var target = new ExtendedProjectData(null, null);
            target.Taxonomies.RestoreDefaultTaxonomies();
            // The target has only the default taxonomies, so a walls taxonomy can only come from
            // the library file; CompactProject wraps the target data for the import.
            var imported = ProjectExportImport.ImportComponentLibrary(new CompactProject(Guid.NewGuid(), file, file.Directory, target), file);

            // The imported slot must point at the single entry of the walls taxonomy now present
            // in the target, so the taxonomy was added there and the reference resolved against
            // it.
            Assert.Same(target.Taxonomies.Single(x => x.Key == "walls").Entries.Single(), imported.Components.Single().Component.Slots.Single().Target);
        }

        [Fact]
        public void ProjectFileKeepsIdsReferencesAndInstanceValues()
        {
            var source = new ProjectData(null, null);
            source.Taxonomies.RestoreDefaultTaxonomies();
            var slot = SimDefaultSlotKeys.GetDefaultSlot(source.Taxonomies, SimDefaultSlotKeys.Undefined);
            var target = new SimComponent { Name = "target" };
            var user = new SimComponent { Name = "user" };
            var parameter = new SimDoubleParameter("p", "", 1.0);
            user.Parameters.Add(parameter);
            source.Components.Add(target);
            source.Components.Add(user);
            user.ReferencedComponents.Add(new SimComponentReference(new SimSlot(slot, "0"), target));
            // The second placement argument, 7, is the geometry id checked after loading, and
            // propagation is off so that flag's round trip can be checked too.
            var instance = new SimComponentInstance(new SimInstancePlacementGeometry(3, 7, SimInstanceType.Face)) { PropagateParameterChanges = false };
            user.Instances.Add(instance);
            instance.InstanceParameterValuesPersistent[parameter] = 4.0;

            ComponentSerializer.Write(file, source.Components);
            var loaded = new ProjectData(null, null);
            loaded.Taxonomies.RestoreDefaultTaxonomies();
            // This read passes true, and the checks below show that the loaded user and its
            // reference target keep the local ids from the source.
            ComponentSerializer.Read(file, loaded.Components, true);

            var loadedUser = loaded.Components.Single(x => x.Name == "user");
            Assert.Equal(user.Id.LocalId, loadedUser.Id.LocalId);
            Assert.Equal(target.Id.LocalId, loadedUser.ReferencedComponents.Single().Target.Id.LocalId);
            var loadedInstance = loadedUser.Instances.Single();
            Assert.False(loadedInstance.PropagateParameterChanges);
            // The persistent value is looked up with the loaded parameter, so the instance values
            // were reattached to the new parameter objects.
            Assert.Equal(4.0, loadedInstance.InstanceParameterValuesPersistent[loadedUser.Parameters.Single()]);
            Assert.Equal(7UL, loadedInstance.Placements.OfType<SimInstancePlacementGeometry>().Single().GeometryId);
        }
    }
}
