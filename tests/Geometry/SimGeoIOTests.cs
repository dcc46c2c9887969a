/*
 * Saves and loads .simgeo files through SimGeoIO. The tests cover a full plaintext round trip, the
 * error reported for duplicate ids, the rejection of malformed files, and the loading of linked
 * models into project data. xUnit creates a new instance for each test, so each test gets its own
 * temp directory, which Dispose deletes recursively.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SimGeo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Geometry
{
    public class SimGeoIOTests : IDisposable
    {
        private readonly DirectoryInfo root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "simgeotests_" + Guid.NewGuid()));

        public void Dispose()
        {
            root.Delete(true);
        }

        /// <summary>
        /// Wraps a file name inside the test's directory as a resource entry, which the save and
        /// load calls take.
        /// </summary>
        private ResourceFileEntry File(string name)
        {
            return new ContainedResourceFileEntry(1, Path.Combine(root.FullName, name), SimUserRole.Administrator);
        }

        [Fact]
        public void SavedModelLoadsBackTheSame()
        {
            var (model, layer, volume) = GeometryTestModels.Box(2, 3, 4);
            // The sub layer gets a color and is hidden so that both values can be checked after
            // loading.
            var sub = new Layer(model.Geometry, "sub layer") { Color = new DerivedColor(SimColor.FromArgb(255, 10, 20, 30), false), IsVisible = false };
            layer.Layers.Add(sub);
            var vertex = model.Geometry.Vertices[7];
            // A newline and a backslash in the name check that the writer escapes text that would
            // otherwise break the line based format.
            vertex.Name = "multi\nline \\ name";
            vertex.Layer = sub;
            // A proxy geometry with a size, positions and indices checks that proxy data survives
            // the round trip.
            var proxy = new ProxyGeometry(sub, "", vertex) { Size = new SimVector3D(1, 2, 3), Positions = { new SimPoint3D(0, 0, 0.1) }, Indices = { 0, 0, 0 } };
            model.Geometry.GeoReferences.Add(new GeoReference(vertex, new SimPoint3D(16.37, 48.2, 170)));
            model.CleanupTolerance = 0.05;
            var file = File("box.simgeo");

            Assert.True(SimGeoIO.Save(model, file, SimGeoIO.WriteMode.Plaintext));
            var errors = new List<SimGeoIOError>();
            var loaded = SimGeoIO.Load(file, null, errors);

            Assert.Empty(errors);
            Assert.Equal(0.05, loaded.CleanupTolerance);
            var data = loaded.Geometry;
            // Every geometry must come back in the same order with the same type, id, name, layer
            // id and visibility.
            Assert.Equal(model.Geometry.Geometries.Select(x => (x.GetType(), x.Id, x.Name, x.Layer.Id, x.IsVisible)),
                data.Geometries.Select(x => (x.GetType(), x.Id, x.Name, x.Layer.Id, x.IsVisible)));
            Assert.Equal(model.Geometry.Vertices.Select(x => x.Position), data.Vertices.Select(x => x.Position));
            var loadedSub = data.LayerFromId(sub.Id);
            // The loaded sub layer must be nested under the loaded top layer, not just exist.
            Assert.Equal((data.Layers[0], false, SimColor.FromArgb(255, 10, 20, 30)), (loadedSub.Parent, loadedSub.IsVisible, loadedSub.Color.Color));
            Assert.Equal("multi\nline \\ name", data.Vertices[7].Name);
            Assert.Equal(new SimVector3D(1, 2, 3), data.ProxyGeometries[0].Size);
            Assert.Equal(new SimPoint3D(16.37, 48.2, 170), data.GeoReferences[0].ReferencePoint);
            var loadedVolume = data.Volumes.Single();
            Assert.True(loadedVolume.IsConsistentOriented);
            Assert.Equal(24, VolumeAlgorithms.Volume(loadedVolume), 6);
            GeometryModelAlgorithms.CheckConsistency(data);
        }

        [Fact]
        public void DuplicateIdsAreReportedAndInvalidFilesRejected()
        {
            var file = File("dup.simgeo");
            // The two vertex records share their leading fields and differ only in position and
            // name. The load keeps the first, drops the second and reports FailedSameId instead of
            // failing.
            System.IO.File.WriteAllText(file.CurrentFullPath, "SIMGEO 1\nMODEL 0.01 Full :m\nLAYER 0 - 1 FFFFFFFF 0 :0\n" +
                "V 1 0 1 FFFFFFFF 1 0 0 0 :a\nV 1 0 1 FFFFFFFF 1 1 0 0 :b\n");
            var errors = new List<SimGeoIOError>();

            var model = SimGeoIO.Load(file, null, errors);

            Assert.Single(model.Geometry.Vertices);
            Assert.Equal(SimGeoIOErrorReason.FailedSameId, errors.Single().Reason);

            // A file with an edge record but no MODEL or LAYER record, and a file without the
            // header, both throw FormatException instead of being reported through errors.
            System.IO.File.WriteAllText(file.CurrentFullPath, "SIMGEO 1\nE 1 0 1 FFFFFFFF 1 5 6 :edge\n");
            Assert.Throws<FormatException>(() => SimGeoIO.Load(file, null, errors));
            System.IO.File.WriteAllText(file.CurrentFullPath, "something else");
            Assert.Throws<FormatException>(() => SimGeoIO.Load(file, null, errors));
        }

        [Fact]
        public void LinkedModelsAreLoadedAndUnknownLinksReported()
        {
            var projectData = new ProjectData(null, null);
            // The working directory is the temp root, so the resource entries added below resolve
            // there.
            projectData.AssetManager.WorkingDirectory = root.FullName;
            ResourceFileEntry Resource(string name)
            {
                // An empty file is written first so that the asset manager has a real file to
                // register.
                System.IO.File.WriteAllText(Path.Combine(root.FullName, name), "");
                return projectData.AssetManager.AddResourceEntry(new FileInfo(Path.Combine(root.FullName, name)));
            }
            var (main, _, _) = GeometryTestModels.Box(1, 1, 1);
            var (linked, _, _) = GeometryTestModels.Box(2, 2, 2);
            main.File = Resource("main.simgeo");
            linked.File = Resource("linked.simgeo");
            main.LinkedModels.Add(linked);
            // linked.simgeo was written empty by Resource, so the check below that finds a volume
            // of 8 in the linked model depends on this UpdateAll save also writing the linked
            // model.
            Assert.True(SimGeoIO.Save(main, main.File, SimGeoIO.WriteMode.UpdateAll));
            // A link to 999 matches no resource. The load reports FailedToConvertReference with
            // 999 in Data and keeps the valid link.
            System.IO.File.AppendAllText(main.File.CurrentFullPath, "LINK 999\n");
            var errors = new List<SimGeoIOError>();

            var loaded = SimGeoIO.Load(main.File, projectData, errors);

            Assert.Equal(8, VolumeAlgorithms.Volume(loaded.LinkedModels.Single().Geometry.Volumes[0]), 6);
            Assert.True(projectData.GeometryModels.TryGetGeometryModel(linked.File, out var registered, false));
            // The linked model must be registered in the project under its file and must be the
            // same instance the loaded model points to.
            Assert.Same(loaded.LinkedModels[0], registered);
            Assert.Equal((SimGeoIOErrorReason.FailedToConvertReference, 999), (errors.Single().Reason, (int)errors[0].Data[0]));
        }
    }
}
