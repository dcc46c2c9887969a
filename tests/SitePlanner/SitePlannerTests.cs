using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.Projects;
using SIMULTAN.Utils.ElevationProvider;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace SIMULTAN.Tests.SitePlanner
{
    public class SitePlannerTests : IDisposable
    {
        private class TerrainProvider : IBulkElevationProvider { }

        private readonly DirectoryInfo root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "siteplanner_" + Guid.NewGuid().ToString("N")));

        public void Dispose()
        {
            root.Delete(true);
        }

        private FileInfo AddResource(ProjectData data, string name)
        {
            var source = new FileInfo(Path.Combine(root.FullName, name));
            File.WriteAllBytes(source.FullName, new byte[0]);
            var resource = data.AssetManager.CopyResourceAsContainedFileEntry(source, new DirectoryInfo(data.AssetManager.WorkingDirectory), "{0} ({1})");
            return new FileInfo(resource.CurrentFullPath);
        }

        [Fact]
        public void SitePlanWithMapAndBuildingIsSavedAndLoaded()
        {
            var data = new ProjectData(null, null);
            data.AssetManager.WorkingDirectory = root.CreateSubdirectory("work").FullName;
            var planFile = AddResource(data, "plan.spdxf");
            var mapFile = AddResource(data, "map.gmdxf");
            var house = data.AssetManager.GetResource(AddResource(data, "house.simgeo"));
            var image = data.AssetManager.GetResource(AddResource(data, "image.png"));
            var table = new SimMultiValueBigTable("table", "", "", new[] { new SimMultiValueBigTableHeader("a", "") },
                new[] { new SimMultiValueBigTableHeader("t", "") }, new List<List<double>> { new List<double> { 1.0 } });
            data.ValueManager.Add(table);
            var mapping = new SimValueMapping("m", table, new SimDefaultPrefilter(), new SimLinearGradientColorMap());
            new SimValueMappingCollection(data).Add(mapping);

            var manager = new SitePlannerManager(data);
            var plan = manager.GetSitePlannerProjectByFile(planFile);
            Assert.Empty(plan.Buildings);
            manager.OpenSitePlannerProject(plan);
            Assert.True(manager.IsFileOpen(plan.SitePlannerFile));
            plan.Buildings.Add(new SitePlannerBuilding(manager.GenerateUniqueBuildingID(), new ResourceReference(Guid.Empty, house)) { CustomColor = SimColor.FromRgb(1, 2, 3) });
            plan.Maps.Add(new SitePlannerMap(new ResourceReference(Guid.Empty, data.AssetManager.GetResource(mapFile)))
            {
                ElevationProvider = new TerrainProvider(),
                GridCellSize = 25,
            });
            plan.ValueMappings.Add(mapping);
            plan.ActiveValueMapping = mapping;
            plan.IsValueMappingEnabled = true;
            Assert.True(plan.ContainsGeometryModel(house));
            var geoMap = manager.GetGeoMapByFile(mapFile);
            manager.OpenSitePlannerMap(geoMap);
            geoMap.MapImageRes = new ResourceReference(Guid.Empty, image);
            geoMap.GeoReferences.Add(new ImageGeoReference(new SimPoint(0.25, 0.5), new SimPoint3D(14.3, 48.3, 260.0)));
            manager.CloseSitePlannerProject(plan);
            manager.CloseSitePlannerMap(geoMap);
            Assert.False(manager.IsFileOpen(plan.SitePlannerFile));

            var loadedManager = new SitePlannerManager(data);
            var loaded = loadedManager.GetSitePlannerProjectByFile(planFile);
            var building = Assert.Single(loaded.Buildings);
            Assert.Equal((1UL, SimColor.FromRgb(1, 2, 3)), (building.ID, building.CustomColor));
            Assert.Same(house, building.GeometryModelRes.ResourceFile);
            Assert.Same(loaded, building.Project);
            var map = Assert.Single(loaded.Maps);
            Assert.Equal((nameof(TerrainProvider), 25), (map.ElevationProviderTypeName, map.GridCellSize));
            // A provider that is not installed is set to null, its name stays for the file
            plan.Maps[0].ElevationProvider = null;
            Assert.Equal(nameof(TerrainProvider), plan.Maps[0].ElevationProviderTypeName);
            Assert.Same(mapping, Assert.Single(loaded.ValueMappings));
            Assert.Same(mapping, loaded.ActiveValueMapping);
            Assert.True(loaded.IsValueMappingEnabled);
            Assert.Equal(2UL, loadedManager.GenerateUniqueBuildingID());

            var loadedMap = loadedManager.GetGeoMapByFile(mapFile);
            Assert.Same(image, loadedMap.MapImageRes.ResourceFile);
            var reference = Assert.Single(loadedMap.GeoReferences);
            Assert.Equal((new SimPoint(0.25, 0.5), new SimPoint3D(14.3, 48.3, 260.0)), (reference.ImagePosition, reference.ReferencePoint));

            Assert.Throws<ArgumentException>(() => loadedManager.GetSitePlannerProjectByFile(new FileInfo(Path.Combine(root.FullName, "plan.spdxf"))));
        }
    }
}
