/*
 * Writes parameters to a file from one project and reads them into a second project built by the
 * same helper. Library parameters go through ParameterDxfIO, and a component whose parameter takes
 * its value from geometry goes through ComponentSerializer. Both projects hold taxonomy entries
 * with the same keys but as different objects, so reading must resolve entries into the target
 * project instead of keeping the source ones. The temporary file gets a fresh GUID name per
 * instance and is removed in Dispose.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Components;
using SIMULTAN.Serializer.DXF;
using SIMULTAN.Serializer.PADXF;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Components
{
    public class ParameterLibraryTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for every fact, so each test writes its own file and
        /// runs never share one.
        /// </summary>
        private readonly FileInfo file = new FileInfo(Path.Combine(Path.GetTempPath(), "parameters_" + Guid.NewGuid().ToString("N") + ".padxf"));

        public void Dispose()
        {
            // A test that throws before writing leaves no file, hence the existence check.
            if (File.Exists(file.FullName))
                file.Delete();
        }

        /// <summary>
        /// Calling this twice yields taxonomies with the same keys (materials, wood, child oak) but
        /// distinct entry objects. The read tests depend on that difference to show entries are
        /// matched in the target project.
        /// </summary>
        private static (ProjectData data, SimTaxonomyEntry wood) CreateProject()
        {
            var data = new ProjectData(null, null);
            data.Taxonomies.RestoreDefaultTaxonomies();
            var wood = new SimTaxonomyEntry("wood");
            wood.Children.Add(new SimTaxonomyEntry("oak"));
            var taxonomy = new SimTaxonomy("materials");
            taxonomy.Entries.Add(wood);
            data.Taxonomies.Add(taxonomy);
            return (data, wood);
        }

        [Fact]
        public void LibraryParametersAreReadIntoAnotherProject()
        {
            var (source, wood) = CreateProject();
            var length = new SimDoubleParameter("length", "m", 2.5, 0.0, 10.0, SimParameterOperations.All) { Description = "total" };
            var material = new SimEnumParameter("material", wood, wood.Children.Single(), SimParameterOperations.All);

            ParameterDxfIO.Write(file, source, new SimBaseParameter[] { length, material });
            var (target, targetWood) = CreateProject();
            // The enum's parent and value are matched to the target's own taxonomy while reading,
            // which is why the read parameter points at targetWood below.
            ParameterDxfIO.Read(file, new DXFParserInfo(Guid.NewGuid(), target));

            var record = target.ParameterLibraryManager.ParameterRecord;
            Assert.Equal(2, record.Count);
            var readLength = (SimDoubleParameter)record[0];
            // Value, maximum, unit and description all survive; the minimum of 0.0 is not checked
            // here.
            Assert.Equal(("length", "m", 2.5, 10.0, "total"),
                (readLength.NameTaxonomyEntry.Text, readLength.Unit, readLength.Value, readLength.ValueMax, readLength.Description));
            var readMaterial = (SimEnumParameter)record[1];
            Assert.Equal("oak", readMaterial.Value.Target.Key);
            Assert.Same(targetWood, readMaterial.ParentTaxonomyEntryRef.Target);

            // A project without the enum's taxonomy cannot read the file, and nothing is added
            var empty = new ProjectData(null, null);
            Assert.Throws<FormatException>(() => ParameterDxfIO.Read(file, new DXFParserInfo(Guid.NewGuid(), empty)));
            Assert.Empty(empty.ParameterLibraryManager.ParameterRecord);
        }

        [Fact]
        public void GeometrySourceIsKeptInTheComponentFile()
        {
            var (source, wood) = CreateProject();
            var component = new SimComponent { Name = "wall" };
            var area = new SimDoubleParameter("area", "m²", 0.0);
            var geometrySource = new SimGeometryParameterSource(SimGeometrySourceProperty.FaceArea);
            geometrySource.FilterTags.Add(new SimTaxonomyEntryReference(wood));
            area.ValueSource = geometrySource;
            component.Parameters.Add(area);
            source.Components.Add(component);

            ComponentSerializer.Write(file, source.Components);
            var (target, targetWood) = CreateProject();
            ComponentSerializer.Read(file, target.Components, true);

            var read = (SimGeometryParameterSource)target.Components.Single().Parameters.Single().ValueSource;
            Assert.Equal(SimGeometrySourceProperty.FaceArea, read.GeometryProperty);
            // Assert.Same passes only if the filter tag was resolved to the target's wood entry;
            // the source entry would fail it.
            Assert.Same(targetWood, read.FilterTags.Single().Target);
        }
    }
}
