/*
 * Builds proxy meshes in local coordinates: GenerateCube makes a unit cube that the proxy's Size
 * stretches to the requested edge lengths, and LoadModelsCombined merges several .obj files into
 * one mesh. LoadModelsCombined hands the same shared position, normal and index lists to ReadObj
 * for each file in turn, so later files append after earlier ones. ReadObj buffers each file's
 * output and appends it only at the end, so a file that throws while being read adds nothing.
 * Missing or failing files become warnings, which are raised once after all files are handled.
 */
using SIMULTAN.Data.SimMath;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SimGeo;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Creates proxy geometries: cubes and meshes read from Wavefront .obj files
    /// </summary>
    public static class ProxyShapeGenerator
    {
        /// <summary>
        /// Creates a cube proxy centered at the vertex
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="vertex">The vertex</param>
        /// <param name="size">The edge lengths of the cube along x, y and z</param>
        /// <returns>The proxy (added to the model)</returns>
        public static ProxyGeometry GenerateCube(Layer layer, string name, Vertex vertex, SimPoint3D size)
        {
            var positions = new List<SimPoint3D>();
            var normals = new List<SimVector3D>();
            var indices = new List<int>();

            //One quad per side with its own normal: (normal, first axis, second axis)
            var sides = new (SimVector3D n, SimVector3D a, SimVector3D b)[]
            {
                (new SimVector3D(1, 0, 0), new SimVector3D(0, 1, 0), new SimVector3D(0, 0, 1)),
                (new SimVector3D(-1, 0, 0), new SimVector3D(0, 0, 1), new SimVector3D(0, 1, 0)),
                (new SimVector3D(0, 1, 0), new SimVector3D(0, 0, 1), new SimVector3D(1, 0, 0)),
                (new SimVector3D(0, -1, 0), new SimVector3D(1, 0, 0), new SimVector3D(0, 0, 1)),
                (new SimVector3D(0, 0, 1), new SimVector3D(1, 0, 0), new SimVector3D(0, 1, 0)),
                (new SimVector3D(0, 0, -1), new SimVector3D(0, 1, 0), new SimVector3D(1, 0, 0)),
            };
            // Each side gets its own four corners and two triangles, e.g. the second side starts
            // at 4 and adds indices 4,5,6 and 4,6,7, giving 24 positions and 36 indices in all.
            foreach (var (n, a, b) in sides)
            {
                int start = positions.Count;
                // Placing each side at n*0.5 makes the cube span -0.5 to 0.5 on every axis, so
                // scaling by Size yields the requested edge lengths centered on the vertex.
                var center = (SimPoint3D)(n * 0.5);
                positions.Add(center - a * 0.5 - b * 0.5);
                positions.Add(center + a * 0.5 - b * 0.5);
                positions.Add(center + a * 0.5 + b * 0.5);
                positions.Add(center - a * 0.5 + b * 0.5);
                // Corners are not shared between sides, so every corner carries the normal of its
                // own side only.
                normals.AddRange(Enumerable.Repeat(n, 4));
                indices.AddRange(new[] { start, start + 1, start + 2, start, start + 2, start + 3 });
            }

            // The constructor already adds the proxy to the model; the initializer sets Size and
            // the mesh lists afterwards.
            return new ProxyGeometry(layer, name, vertex)
            {
                Size = new SimVector3D(size.X, size.Y, size.Z),
                Positions = positions,
                Normals = normals,
                Indices = indices,
            };
        }

        /// <summary>
        /// Reads meshes from Wavefront .obj files (vertices, normals and faces; polygons are split into triangles)
        /// and combines them into one proxy. Missing or unreadable files are reported through
        /// <see cref="SimGeometryModelCollection.ImporterWarning"/> and skipped
        /// </summary>
        /// <param name="layer">The layer</param>
        /// <param name="name">The name</param>
        /// <param name="vertex">The vertex</param>
        /// <param name="files">The .obj files</param>
        /// <param name="projectData">The project data which receives the warnings, may be null</param>
        /// <returns>The proxy (added to the model)</returns>
        public static ProxyGeometry LoadModelsCombined(Layer layer, string name, Vertex vertex, List<FileInfo> files, ProjectData projectData)
        {
            var positions = new List<SimPoint3D>();
            var normals = new List<SimVector3D>();
            var indices = new List<int>();
            var warnings = new List<ImportWarningMessage>();

            foreach (var file in files)
            {
                // A missing file is reported and skipped; the remaining files are still read.
                if (!file.Exists)
                {
                    warnings.Add(new ImportWarningMessage(ImportWarningReason.FileToReferenceNotFound, new object[] { file.FullName }));
                    continue;
                }
                // Only IO, format and argument-out-of-range errors turn into warnings; any other
                // exception leaves this method.
                try
                {
                    ReadObj(file, positions, normals, indices);
                }
                catch (Exception e) when (e is IOException || e is FormatException || e is ArgumentOutOfRangeException)
                {
                    warnings.Add(new ImportWarningMessage(ImportWarningReason.ImportFailure, new object[] { file.FullName, e.Message }));
                }
            }

            // All warnings are raised together as one batch; with no project data they are
            // dropped.
            if (warnings.Count > 0)
                projectData?.GeometryModels.OnImporterWarning(warnings);

            // The proxy is created even when no file could be read, in which case its mesh is
            // empty.
            return new ProxyGeometry(layer, name, vertex)
            {
                Positions = positions,
                Normals = normals,
                Indices = indices,
            };
        }

        private static void ReadObj(FileInfo file, List<SimPoint3D> positions, List<SimVector3D> normals, List<int> indices)
        {
            var filePositions = new List<SimPoint3D>();
            var fileNormals = new List<SimVector3D>();
            var newPositions = new List<SimPoint3D>();
            var newNormals = new List<SimVector3D>();
            var newIndices = new List<int>();
            // Maps a (position index, normal index) pair to its output index, so a corner repeated
            // across faces reuses one vertex.
            var corners = new Dictionary<(int, int), int>();

            double D(string text) => double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            int Index(string text, int count)
            {
                int i = int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
                // OBJ indices start at 1, and negative ones count back from the end; with 5
                // entries "2" gives 1, "-1" gives 4, and "0" gives -1 and is rejected.
                int result = i < 0 ? count + i : i - 1;
                if (result < 0 || result >= count)
                    throw new FormatException("Invalid index " + text);
                return result;
            }

            foreach (var raw in File.ReadLines(file.FullName))
            {
                // Fields may be separated by spaces or tabs, and runs of them count as one
                // separator.
                var parts = raw.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                // Lines with any other keyword, such as texture coordinates, groups or comments,
                // are ignored.
                switch (parts[0])
                {
                    case "v":
                        filePositions.Add(new SimPoint3D(D(parts[1]), D(parts[2]), D(parts[3])));
                        break;
                    case "vn":
                        fileNormals.Add(new SimVector3D(D(parts[1]), D(parts[2]), D(parts[3])));
                        break;
                    case "f":
                        var face = new List<int>();
                        foreach (var corner in parts.Skip(1))
                        {
                            // A corner is "p", "p/t", "p/t/n" or "p//n"; the texture part is
                            // ignored, and without a normal the key uses -1 and a zero normal is
                            // stored.
                            var refs = corner.Split('/');
                            int p = Index(refs[0], filePositions.Count);
                            int n = refs.Length > 2 && refs[2].Length > 0 ? Index(refs[2], fileNormals.Count) : -1;
                            if (!corners.TryGetValue((p, n), out var index))
                            {
                                // Output indices are offset by the positions already collected
                                // from earlier files plus the ones this file has added so far.
                                index = positions.Count + newPositions.Count;
                                newPositions.Add(filePositions[p]);
                                newNormals.Add(n >= 0 ? fileNormals[n] : new SimVector3D(0, 0, 0));
                                corners.Add((p, n), index);
                            }
                            face.Add(index);
                        }
                        // Polygons are split as a fan from their first corner, e.g. corners
                        // a,b,c,d give triangles a,b,c and a,c,d; faces with fewer than three
                        // corners add none.
                        for (int i = 1; i < face.Count - 1; i++)
                            newIndices.AddRange(new[] { face[0], face[i], face[i + 1] });
                        break;
                }
            }

            //Only complete files are added
            positions.AddRange(newPositions);
            normals.AddRange(newNormals);
            indices.AddRange(newIndices);
        }
    }
}
