/*
 * Builds a project that holds a site plan, a geo map, a contained geometry file and a value
 * mapping over a table. It edits the plan through SitePlannerManager the way an editor does, then
 * saves, unloads and reopens the project. After reopening it checks that each part came back with
 * its links to the same mapping, table, resources and map. It also checks that building ids carry
 * on after the saved ones, and that asking for a site plan by a file that is not a plan throws.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Data.Users;
using SIMULTAN.Data.ValueMappings;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.Projects;
using SIMULTAN.Utils.ElevationProvider;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace SIMULTAN.Tests.SitePlanner
{
    public class SitePlannerTests : IDisposable
    {
        /// <summary>
        /// This elevation provider adds no members; only its type name is expected to reach the
        /// plan file.
        /// </summary>
        private class TerrainProvider : IBulkElevationProvider { }

        private const string CollisionFormat = "{0} ({1})";
        private readonly DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "siteplanner_" + Guid.NewGuid().ToString("N")));
        private readonly byte[] encryptionKey = Enumerable.Range(0, 32).Select(x => (byte)x).ToArray();

        public void Dispose()
        {
            folder.Delete(true);
        }

        /// <summary>
        /// Load, authenticate and open must run in this order; the authenticated user becomes
        /// CurrentUser before opening.
        /// </summary>
        private static HierarchicalProject Open(FileInfo file, ExtendedProjectData data, SimUser user)
        {
            var project = ZipProjectIO.Load(file, data);
            data.UsersManager.CurrentUser = ZipProjectIO.AuthenticateUserAfterLoading(project, data, user);
            ZipProjectIO.OpenAfterAuthentication(project, data);
            return project;
        }

        [Fact]
        public void SitePlanWithMapAndBuildingIsSavedAndLoadedWithTheProject()
        {
            var password = Encoding.UTF8.GetBytes("secret");
            var admin = new SimUser(Guid.NewGuid(), "admin", SimUsersManager.HashPassword(password),
                SimUsersManager.EncryptEncryptionKey(encryptionKey, password), SimUserRole.Administrator);
            var file = new FileInfo(Path.Combine(folder.FullName, "Project.simultan"));
            var data = new ExtendedProjectData(null, null);
            data.UsersManager.EncryptionKey = encryptionKey;
            ZipProjectIO.NewProject(file, folder.FullName, data, admin);
            // The project is opened into a fresh data object, separate from the one used to create
            // it.
            data = new ExtendedProjectData(null, null);
            var project = Open(file, data, admin);

            var planResource = project.AddEmptySitePlannerResource(project.ProjectUnpackFolder, "Plan", CollisionFormat);
            var mapResource = project.AddEmptyGeoMapResource(project.ProjectUnpackFolder, "Map", CollisionFormat);
            var source = new FileInfo(Path.Combine(folder.FullName, "house.simgeo"));
            // The empty .simgeo file matters only as a contained resource with that extension, for
            // a building to refer to.
            File.WriteAllText(source.FullName, "");
            var house = project.CopyResourceAsContainedFileEntry(source, project.ProjectUnpackFolder, CollisionFormat);
            var table = new SimMultiValueBigTable("table", "", "", new[] { new SimMultiValueBigTableHeader("a", "") },
                new[] { new SimMultiValueBigTableHeader("t", "") }, new List<List<double>> { new List<double> { 1.0 } });
            data.ValueManager.Add(table);
            // The prefilter type, the Row index usage and the color marker are all checked after
            // reloading.
            var mapping = new SimValueMapping("mapping", table, new SimMaximumPrefilter(), new SimThresholdColorMap()) { ComponentIndexUsage = SimComponentIndexUsage.Row };
            // After reloading, the test expects this marker at index 2 of ColorMarkers.
            mapping.ColorMap.ColorMarkers.Add(new SimColorMarker(2.5, SimColor.FromArgb(10, 20, 30, 40)));
            data.ValueMappings.Add(mapping);

            // As the site planner editor does: open, edit, close
            var manager = data.SitePlannerManager;
            // Asked for by file before any edits, the plan has no buildings.
            var plan = manager.GetSitePlannerProjectByFile(new FileInfo(planResource.CurrentFullPath));
            Assert.Empty(plan.Buildings);
            manager.OpenSitePlannerProject(plan);
            Assert.True(manager.IsFileOpen(planResource));
            // The first generated id is 1; the reloaded building is expected to carry ID 1.
            plan.Buildings.Add(new SitePlannerBuilding(manager.GenerateUniqueBuildingID(), new ResourceReference(project.GlobalID, house))
            {
                CustomColor = SimColor.FromRgb(1, 2, 3),
            });
            // The provider's type name and the grid cell size of 25 are what the reload later
            // checks.
            plan.Maps.Add(new SitePlannerMap(new ResourceReference(project.GlobalID, mapResource)) { ElevationProvider = new TerrainProvider(), GridCellSize = 25 });
            plan.ValueMappings.Add(mapping);
            plan.ActiveValueMapping = mapping;
            plan.IsValueMappingEnabled = true;
            // The plan reports the house file as contained because a building references it.
            Assert.True(plan.ContainsGeometryModel(house));
            // The plan is closed before saving, yet its edits are still written, as the reload
            // shows.
            manager.CloseSitePlannerProject(plan);
            Assert.False(manager.IsFileOpen(planResource));
            // The map editor stays open: saving the project writes it
            var geoMap = manager.GetGeoMapByFile(new FileInfo(mapResource.CurrentFullPath));
            manager.OpenSitePlannerMap(geoMap);
            // The geo map is still open when the project is saved, and the saved project keeps
            // this reference point.
            geoMap.GeoReferences.Add(new ImageGeoReference(new SimPoint(0.25, 0.5), new SimPoint3D(14.3, 48.3, 260.0)));

            // A provider that is not installed is set to null, its name stays for the file
            plan.Maps[0].ElevationProvider = null;
            Assert.Equal(nameof(TerrainProvider), plan.Maps[0].ElevationProviderTypeName);

            ZipProjectIO.Save(project);
            ZipProjectIO.Close(project, true);
            ZipProjectIO.Unload(project);
            // Reset empties the data so the project can be reopened into the same object.
            data.Reset();

            var reopened = Open(file, data, admin);
            var loadedMapping = data.ValueMappings.Single();
            // The mapping is linked again to the reloaded table instance, not to a copy.
            Assert.Same(data.ValueManager.Single(), loadedMapping.Table);
            Assert.IsType<SimMaximumPrefilter>(loadedMapping.Prefilter);
            Assert.Equal(SimComponentIndexUsage.Row, loadedMapping.ComponentIndexUsage);
            Assert.Equal(SimColor.FromArgb(10, 20, 30, 40), Assert.IsType<SimThresholdColorMap>(loadedMapping.ColorMap).ColorMarkers[2].Color);
            var planFile = data.AssetManager.Resources.OfType<ResourceFileEntry>().Single(x => x.Extension == ".spdxf");
            var loaded = data.SitePlannerManager.GetSitePlannerProjectByFile(new FileInfo(planFile.CurrentFullPath));
            var building = loaded.Buildings.Single();
            Assert.Equal((1UL, SimColor.FromRgb(1, 2, 3), ".simgeo"), (building.ID, building.CustomColor, building.GeometryModelRes.ResourceFile.Extension));
            // Each building points back to the plan that holds it.
            Assert.Same(loaded, building.Project);
            var map = loaded.Maps.Single();
            Assert.Equal((nameof(TerrainProvider), 25), (map.ElevationProviderTypeName, map.GridCellSize));
            // The plan's mapping list and active mapping both resolve to the instance in
            // data.ValueMappings.
            Assert.Same(loadedMapping, loaded.ValueMappings.Single());
            Assert.Same(loadedMapping, loaded.ActiveValueMapping);
            Assert.True(loaded.IsValueMappingEnabled);
            // The next id is 2, one past the saved building's 1, so ids do not start again at 1
            // after reloading.
            Assert.Equal(2UL, data.SitePlannerManager.GenerateUniqueBuildingID());
            var reference = data.SitePlannerManager.GetGeoMapByFile(new FileInfo(map.GeoMapRes.ResourceFile.CurrentFullPath)).GeoReferences.Single();
            Assert.Equal((new SimPoint(0.25, 0.5), new SimPoint3D(14.3, 48.3, 260.0)), (reference.ImagePosition, reference.ReferencePoint));

            // The house file is not a site plan file, so the lookup throws ArgumentException.
            Assert.Throws<ArgumentException>(() => data.SitePlannerManager.GetSitePlannerProjectByFile(source));
            ZipProjectIO.Close(reopened, true);
            ZipProjectIO.Unload(reopened);
        }
    }
}
