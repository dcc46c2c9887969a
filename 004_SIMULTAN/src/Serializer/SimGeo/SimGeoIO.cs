/*
 * Reads and writes geometry models in a line-based text format: one record per line, each made of
 * space-separated values. `Save` checks the model's consistency, then `Write` emits layers before
 * geometry and each geometry kind after the kinds it references, so every id a line names has
 * already appeared. `Read` walks the lines with a `Record` cursor, building layers and geometries
 * in two id-keyed dictionaries that later lines resolve against. `Load` then resolves the
 * value-mapping ids against the project and the link keys through the asset manager. It loads and
 * registers linked models the project lacks by calling itself. Broken text throws
 * `FormatException`, while duplicate ids and unresolved links are only added to the error list.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SIMULTAN.Serializer.SimGeo
{
    /// <summary>
    /// Reads and writes geometry files (.simgeo).
    /// The file is UTF-8 text, one record per line, values separated by single spaces (numbers in invariant culture,
    /// colors as ARGB hex, booleans as 0/1). The name is always the last value of a record and may contain spaces
    /// (line breaks and backslashes are escaped). Records:
    /// <code>
    /// SIMGEO 1
    /// MODEL cleanupTolerance offsetAlgorithm name
    /// LINK resourceKey
    /// VALUEMAPPING valueMappingId
    /// ACTIVEVALUEMAPPING valueMappingId|-
    /// VALUEMAPPINGENABLED 0|1
    /// LAYER id parentId|- visible color fromParent name
    /// V id layerId visible color fromParent x y z name
    /// E id layerId visible color fromParent v0 v1 name
    /// L id layerId visible color fromParent count edge1 .. edgeN name
    /// P id layerId visible color fromParent count edge1 .. edgeN name
    /// F id layerId visible color fromParent orientation boundary count hole1 .. holeN name
    /// VOL id layerId visible color fromParent count face1 .. faceN name
    /// PROXY id layerId visible color fromParent vertex sx sy sz qx qy qz qw positionCount x y z .. normalCount x y z .. indexCount i .. name
    /// GEOREF vertex longitude latitude height
    /// </code>
    /// Records reference only records above them.
    /// </summary>
    public static class SimGeoIO
    {
        /// <summary>
        /// How models are written
        /// </summary>
        public enum WriteMode
        {
            /// <summary>
            /// Writes the model into its file (as plain text)
            /// </summary>
            Plaintext,
            /// <summary>
            /// Writes the model and all models linked into it (recursively) into their files
            /// </summary>
            UpdateAll,
        }

        /// <summary>
        /// First token of line one; `Read` requires the file to start with this text followed by a
        /// space.
        /// </summary>
        private const string header = "SIMGEO";
        /// <summary>
        /// Written after the header. `Read` accepts any integer up to this value and rejects higher
        /// ones, so files from a newer writer fail instead of being misread.
        /// </summary>
        private const int version = 1;

        #region Save

        /// <summary>
        /// Writes a model into a file
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="file">The file</param>
        /// <param name="mode">Whether linked models are written as well</param>
        /// <returns>True when all files have been written, False when writing failed</returns>
        /// <exception cref="ModelInconsistentException">Thrown when the geometry of the model is inconsistent (nothing is written)</exception>
        public static bool Save(GeometryModel model, ResourceFileEntry file, WriteMode mode)
        {
            // Runs before the file is opened, because `FileMode.Create` truncates an existing
            // file; an inconsistent model therefore leaves the old file untouched.
            GeometryModelAlgorithms.CheckConsistency(model.Geometry);
            // Only I/O and permission failures are turned into a False result; any other exception
            // from `Write` propagates.
            try
            {
                using (var stream = new FileStream(file.CurrentFullPath, FileMode.Create, FileAccess.Write))
                    Write(model, stream);
            }
            catch (IOException)
            {
                // A failed write of this model returns at once, so its linked models are not
                // written either.
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }

            // Starts True and is combined with `&=` below, so one failed linked model does not
            // stop the remaining ones from being written but still makes the whole call return
            // False.
            bool success = true;
            if (mode == WriteMode.UpdateAll)
            {
                // Keyed by file, so a model reachable through several links is collected, and
                // later written, only once.
                Dictionary<ResourceFileEntry, GeometryModel> linked = new Dictionary<ResourceFileEntry, GeometryModel>();
                foreach (var child in model.LinkedModels)
                    SimGeometryModelCollection.GetAllReachableModels(child, linked);
                // Skips the model whose file was just written in case it is reachable again
                // through its own links. Children are written in `Plaintext` mode, because the
                // reachable set already covers deeper links.
                foreach (var child in linked.Values.Where(x => x.File != file))
                    success &= Save(child, child.File, WriteMode.Plaintext);
            }
            return success;
        }

        /// <summary>
        /// Writes a model into a stream
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="stream">The stream (stays open)</param>
        internal static void Write(GeometryModel model, Stream stream)
        {
            // Record order matters: `Read` resolves every id against elements from earlier lines
            // and throws on a forward reference.
            var data = model.Geometry;
            // UTF-8 without a byte order mark, and `leaveOpen` is True, so disposing the writer
            // flushes but leaves the caller's stream open.
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
            {
                // Fixed line ending so the file content does not depend on the platform;
                // `StreamReader.ReadLine` splits on it.
                writer.NewLine = "\n";
                // Produces "SIMGEO 1" with the current constants.
                writer.WriteLine(Join(header, version));
                // The offset algorithm is written through `ToText` as an enum, which formats to
                // its name; `Read` turns it back with `Enum.Parse`.
                writer.WriteLine(Join("MODEL", model.CleanupTolerance, data.OffsetModel.Generator.Algorithm, Escape(model.Name)));
                foreach (var linked in model.LinkedModels)
                    writer.WriteLine(Join("LINK", linked.File.Key));
                foreach (var mapping in model.ValueMappings)
                    writer.WriteLine(Join("VALUEMAPPING", mapping.Id.LocalId));
                // The cast to object lets both branches of the conditional share a type. "-" marks
                // that no mapping is active. The active mapping's id is also in the VALUEMAPPING
                // lines, so `Read` returns it twice, once with the active flag.
                writer.WriteLine(Join("ACTIVEVALUEMAPPING", model.ActiveValueMapping == null ? "-" : (object)model.ActiveValueMapping.Id.LocalId));
                writer.WriteLine(Join("VALUEMAPPINGENABLED", model.IsValueMappingEnabled));

                // Depth-first, with each layer written before its sub-layers, so a parent id
                // always refers to a LAYER line above.
                void WriteLayers(IEnumerable<Layer> layers)
                {
                    foreach (var layer in layers)
                    {
                        writer.WriteLine(Join("LAYER", layer.Id, layer.Parent == null ? "-" : (object)layer.Parent.Id, layer.IsVisible,
                            ColorText(layer.Color.LocalColor), layer.Color.IsFromParent, Escape(layer.Name)));
                        WriteLayers(layer.Layers);
                    }
                }
                WriteLayers(data.Layers);

                // Shared prefix of every geometry record. For example, vertex 5 on layer 1,
                // visible, with color A=255 R=G=B=128 and not taken from its parent, at (1.5, 0,
                // 2) named "corner", gives "V 5 1 1 FF808080 0 1.5 0 2 :corner".
                string Base(string tag, BaseGeometry g)
                {
                    return Join(tag, g.Id, g.Layer.Id, g.IsVisible, ColorText(g.Color.LocalColor), g.Color.IsFromParent);
                }

                // Kinds are written in dependency order: vertices, edges, loops and polylines
                // (edges), faces (loops), volumes (faces), proxies (a vertex), then georeferences
                // (a vertex).
                foreach (var v in data.Vertices)
                    writer.WriteLine(Join(Base("V", v), v.Position.X, v.Position.Y, v.Position.Z, Escape(v.Name)));
                foreach (var e in data.Edges)
                    writer.WriteLine(Join(Base("E", e), e.Vertices[0].Id, e.Vertices[1].Id, Escape(e.Name)));
                foreach (var l in data.EdgeLoops)
                    writer.WriteLine(Join(Base("L", l), l.Edges.Count, Join(l.Edges.Select(x => (object)x.Edge.Id).ToArray()), Escape(l.Name)));
                foreach (var p in data.Polylines)
                    writer.WriteLine(Join(Base("P", p), p.Edges.Count, Join(p.Edges.Select(x => (object)x.Edge.Id).ToArray()), Escape(p.Name)));
                foreach (var f in data.Faces)
                    writer.WriteLine(Join(Base("F", f), (int)f.Orientation, f.Boundary.Id, f.Holes.Count,
                        Join(f.Holes.Select(x => (object)x.Id).ToArray()), Escape(f.Name)));
                foreach (var v in data.Volumes)
                    writer.WriteLine(Join(Base("VOL", v), v.Faces.Count, Join(v.Faces.Select(x => (object)x.Face.Id).ToArray()), Escape(v.Name)));
                foreach (var p in data.ProxyGeometries)
                {
                    // Each list is preceded by its count. A position or normal takes three values,
                    // and an index one, so two positions add seven values: the count plus six
                    // coordinates.
                    List<object> values = new List<object> { Base("PROXY", p), p.Vertex.Id, p.Size.X, p.Size.Y, p.Size.Z,
                        p.Rotation.X, p.Rotation.Y, p.Rotation.Z, p.Rotation.W, p.Positions.Count };
                    values.AddRange(p.Positions.SelectMany(x => new object[] { x.X, x.Y, x.Z }));
                    values.Add(p.Normals.Count);
                    values.AddRange(p.Normals.SelectMany(x => new object[] { x.X, x.Y, x.Z }));
                    values.Add(p.Indices.Count);
                    values.AddRange(p.Indices.Cast<object>());
                    values.Add(Escape(p.Name));
                    writer.WriteLine(Join(values.ToArray()));
                }
                // Has no name, because it is the only record without one; the reader takes exactly
                // four values.
                foreach (var g in data.GeoReferences)
                    writer.WriteLine(Join("GEOREF", g.Vertex.Id, g.ReferencePoint.X, g.ReferencePoint.Y, g.ReferencePoint.Z));
            }
        }

        #endregion

        #region Load

        /// <summary>
        /// Reads a model from a file. Models linked into the model are taken from the project's loaded models or are loaded
        /// (and registered in the project) as well
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="projectData">The project data used to find linked models. May be null (links are skipped then)</param>
        /// <param name="errors">Receives the errors found while reading</param>
        /// <param name="offsetAlgorithm">The algorithm for the offset surfaces. <see cref="OffsetAlgorithm.FromSetting"/> and
        /// <see cref="OffsetAlgorithm.UseOldestVersion"/> use the algorithm stored in the file</param>
        /// <returns>The model</returns>
        /// <exception cref="IOException">Thrown when the file cannot be read</exception>
        /// <exception cref="FormatException">Thrown when the file is not a valid geometry file</exception>
        public static GeometryModel Load(ResourceFileEntry file, ProjectData projectData, List<SimGeoIOError> errors,
            OffsetAlgorithm offsetAlgorithm = OffsetAlgorithm.Full)
        {
            // Filled by `Read`: link keys and value-mapping ids are only collected there, since
            // resolving them needs the project.
            List<int> links;
            List<(long id, bool active)> valueMappings;
            GeometryModel model;
            // The stream is closed before linked models are loaded, so a file is not held open
            // across the recursion.
            using (var stream = new FileStream(file.CurrentFullPath, FileMode.Open, FileAccess.Read))
                model = Read(stream, file, projectData?.DispatcherTimerFactory, errors, offsetAlgorithm, out links, out valueMappings);

            //Value mappings are stored by id and taken from the project
            if (projectData?.ValueMappings != null)
            {
                // Mapping ids not found in the project are silently skipped. An active mapping
                // appears twice, once unflagged and once flagged; the `Contains` check adds it
                // only once, and the flagged entry makes it active.
                foreach (var (id, active) in valueMappings)
                {
                    var mapping = projectData.ValueMappings.FirstOrDefault(x => x.Id.LocalId == id);
                    if (mapping == null)
                        continue;
                    if (!model.ValueMappings.Contains(mapping))
                        model.ValueMappings.Add(mapping);
                    if (active)
                        model.ActiveValueMapping = mapping;
                }
            }

            // Each link key is handled independently; a failure adds an error and moves on to the
            // next key.
            foreach (var key in links)
            {
                // With null project data every link ends here as a conversion error, as does a key
                // that is not a file resource.
                var resource = projectData?.AssetManager.GetResource(key) as ResourceFileEntry;
                if (resource == null)
                {
                    errors.Add(new SimGeoIOError(SimGeoIOErrorReason.FailedToConvertReference, new object[] { key }));
                    continue;
                }

                // A model the project has already loaded is reused rather than read again, so
                // models linked from several places share one instance.
                if (projectData.GeometryModels.TryGetGeometryModel(resource, out var linkedModel, true))
                {
                    model.LinkedModels.Add(linkedModel);
                    continue;
                }

                try
                {
                    // Recursive load with the same error list and algorithm, so errors from deeper
                    // files are collected together. The new model is registered so later lookups
                    // find it.
                    linkedModel = Load(resource, projectData, errors, offsetAlgorithm);
                    projectData.GeometryModels.AddGeometryModel(linkedModel);
                    model.LinkedModels.Add(linkedModel);
                }
                catch (Exception e) when (e is IOException || e is FormatException || e is UnauthorizedAccessException)
                {
                    // Reported by resource name; other exception types from the nested load are
                    // not caught here.
                    errors.Add(new SimGeoIOError(SimGeoIOErrorReason.FailedToLoadReference, new object[] { resource.Name }));
                }
            }

            return model;
        }

        /// <summary>
        /// Reads a model from a stream
        /// </summary>
        /// <param name="stream">The stream</param>
        /// <param name="file">The file the model belongs to</param>
        /// <param name="dispatcherTimerFactory">The timer factory for the model data</param>
        /// <param name="errors">Receives the errors found while reading</param>
        /// <param name="offsetAlgorithm">The algorithm for the offset surfaces</param>
        /// <param name="links">Receives the resource keys of the linked models</param>
        /// <param name="valueMappings">Receives the ids of the value mappings of the model (and which one is active)</param>
        /// <returns>The model</returns>
        internal static GeometryModel Read(Stream stream, ResourceFileEntry file, Utils.IDispatcherTimerFactory dispatcherTimerFactory,
            List<SimGeoIOError> errors, OffsetAlgorithm offsetAlgorithm, out List<int> links, out List<(long id, bool active)> valueMappings)
        {
            // Defaults used when a record is absent: the file's name, a tolerance of 0.001, and
            // the Full algorithm.
            links = new List<int>();
            valueMappings = new List<(long id, bool active)>();
            bool valueMappingEnabled = false;
            var data = new GeometryModelData(dispatcherTimerFactory);
            string name = file?.Name;
            double tolerance = 0.001;
            OffsetAlgorithm storedAlgorithm = OffsetAlgorithm.Full;

            // Layers and geometries share one id space: a new id is rejected if either dictionary
            // has it.
            Dictionary<ulong, Layer> layers = new Dictionary<ulong, Layer>();
            Dictionary<ulong, BaseGeometry> geometries = new Dictionary<ulong, BaseGeometry>();

            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                var first = reader.ReadLine();
                // The header needs the trailing space, so "SIMGEO" alone or "SIMGEOX 1" is
                // rejected.
                if (first == null || !first.StartsWith(header + " "))
                    throw new FormatException("Not a geometry file");
                if (!int.TryParse(first.Substring(header.Length + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var fileVersion)
                    || fileVersion > version)
                    throw new FormatException("Unsupported geometry file version");

                // Geometry is added inside a batch on the model data, which is ended after the
                // last line.
                data.StartBatchOperation();
                string line;
                int lineNumber = 1;
                while ((line = reader.ReadLine()) != null)
                {
                    lineNumber++;
                    if (line.Length == 0)
                        continue;
                    // The constructor consumes the first token as the tag; the case arms then read
                    // the values in the order `Write` wrote them.
                    var record = new Record(line, lineNumber);

                    switch (record.Tag)
                    {
                        case "MODEL":
                            tolerance = record.Double();
                            storedAlgorithm = (OffsetAlgorithm)Enum.Parse(typeof(OffsetAlgorithm), record.Text());
                            name = record.Name();
                            break;
                        case "LINK":
                            links.Add(record.Int());
                            break;
                        case "VALUEMAPPING":
                            valueMappings.Add((record.Long(), false));
                            break;
                        case "ACTIVEVALUEMAPPING":
                            {
                                // The token is read as text first because "-" means no active
                                // mapping and would not parse as a number.
                                var text = record.Text();
                                if (text != "-")
                                    valueMappings.Add((record.ParseLong(text), true));
                            }
                            break;
                        case "VALUEMAPPINGENABLED":
                            valueMappingEnabled = record.Bool();
                            break;
                        case "LAYER":
                            {
                                // Every value is read before the duplicate check, so the error can
                                // name the layer and the line is fully consumed.
                                var id = record.ULong();
                                var parentText = record.Text();
                                var visible = record.Bool();
                                var color = record.Color();
                                var fromParent = record.Bool();
                                var layerName = record.Name();
                                // A duplicate id is reported and the record skipped. Later
                                // references to that id resolve to the element first read with it.
                                if (layers.ContainsKey(id) || geometries.ContainsKey(id))
                                {
                                    errors.Add(new SimGeoIOError(SimGeoIOErrorReason.FailedSameId, new object[] { id, layerName }));
                                    break;
                                }
                                var layer = new Layer(id, data, layerName) { IsVisible = visible, Color = new DerivedColor(color, fromParent) };
                                layers.Add(id, layer);
                                // A parent id not found above throws through `Lookup`; the layer
                                // has been added to the dictionary by then, but the read fails
                                // anyway.
                                if (parentText == "-")
                                    data.Layers.Add(layer);
                                else
                                    Lookup(layers, record.ParseULong(parentText), record).Layers.Add(layer);
                            }
                            break;
                        case "V":
                        case "E":
                        case "L":
                        case "P":
                        case "F":
                        case "VOL":
                        case "PROXY":
                            // The tag is passed on inside the record, and `ReadGeometry` switches
                            // on it again.
                            ReadGeometry(record, data, layers, geometries, errors);
                            break;
                        case "GEOREF":
                            {
                                // The id must exist and belong to a vertex; any other element kind
                                // throws with the line number.
                                var vertex = Lookup(geometries, record.ULong(), record) as Vertex ?? throw new FormatException(string.Format("Line {0} references no vertex", record.LineNumber));
                                // Arguments are evaluated left to right, so the three doubles are
                                // read as X, Y, Z in file order.
                                data.GeoReferences.Add(new GeoReference(vertex, new SimPoint3D(record.Double(), record.Double(), record.Double())));
                            }
                            break;
                        default:
                            // Unknown tags stop the read rather than being skipped.
                            throw new FormatException(string.Format("Unknown record {0} in line {1}", record.Tag, lineNumber));
                    }
                }
                data.EndBatchOperation();
            }

            // `FromSetting` and `UseOldestVersion` defer to the algorithm stored in the MODEL
            // record; any other value overrides it.
            data.OffsetModel.Generator.Algorithm = (offsetAlgorithm == OffsetAlgorithm.FromSetting || offsetAlgorithm == OffsetAlgorithm.UseOldestVersion)
                ? storedAlgorithm : offsetAlgorithm;

            return new GeometryModel(name, file, OperationPermission.None, data) { CleanupTolerance = tolerance, IsValueMappingEnabled = valueMappingEnabled };
        }

        private static void ReadGeometry(Record record, GeometryModelData data, Dictionary<ulong, Layer> layers,
            Dictionary<ulong, BaseGeometry> geometries, List<SimGeoIOError> errors)
        {
            // The common prefix is read in the order `Base` writes it. An unknown layer id throws
            // here, even for a record that later proves to be a duplicate.
            var id = record.ULong();
            var layer = Lookup(layers, record.ULong(), record);
            var visible = record.Bool();
            var color = record.Color();
            var fromParent = record.Bool();

            // Resolves the next id to an element already read of type T; a missing id and an id of
            // another kind both throw.
            T Get<T>() where T : BaseGeometry
            {
                var refId = record.ULong();
                if (geometries.TryGetValue(refId, out var geo) && geo is T typed)
                    return typed;
                throw new FormatException(string.Format("Line {0} references the missing {1} {2}", record.LineNumber, typeof(T).Name, refId));
            }
            // Reads a count and then that many ids. `ToList` forces the reads now, in order,
            // before the name is taken off the line.
            List<T> GetList<T>() where T : BaseGeometry
            {
                int count = record.Int();
                return Enumerable.Range(0, count).Select(_ => Get<T>()).ToList();
            }

            BaseGeometry geometry;
            string name;
            switch (record.Tag)
            {
                case "V":
                    {
                        var position = new SimPoint3D(record.Double(), record.Double(), record.Double());
                        name = record.Name();
                        if (IsDuplicate()) return;
                        geometry = new Vertex(id, layer, name, position);
                    }
                    break;
                case "E":
                    {
                        // Array initializers evaluate in order, so the first id becomes vertex 0
                        // and the second vertex 1, as written.
                        var vertices = new Vertex[] { Get<Vertex>(), Get<Vertex>() };
                        name = record.Name();
                        if (IsDuplicate()) return;
                        geometry = new Edge(id, layer, name, vertices);
                    }
                    break;
                case "L":
                case "P":
                    {
                        // Loops and polylines share one layout and differ only in the type
                        // constructed.
                        var edges = GetList<Edge>();
                        name = record.Name();
                        if (IsDuplicate()) return;
                        geometry = record.Tag == "L" ? (BaseGeometry)new EdgeLoop(id, layer, name, edges) : new Polyline(id, layer, name, edges);
                    }
                    break;
                case "F":
                    {
                        var orientation = (GeometricOrientation)record.Int();
                        // References are resolved before the duplicate check, so a duplicate
                        // record with a missing reference still throws.
                        var boundary = Get<EdgeLoop>();
                        var holes = GetList<EdgeLoop>();
                        name = record.Name();
                        if (IsDuplicate()) return;
                        geometry = new Face(id, layer, name, boundary, orientation, holes);
                    }
                    break;
                case "VOL":
                    {
                        var faces = GetList<Face>();
                        name = record.Name();
                        if (IsDuplicate()) return;
                        geometry = new Volume(id, layer, name, faces);
                    }
                    break;
                default: //PROXY
                    {
                        var vertex = Get<Vertex>();
                        var size = new SimVector3D(record.Double(), record.Double(), record.Double());
                        var rotation = new SimQuaternion(record.Double(), record.Double(), record.Double(), record.Double());
                        // Each `ToList` consumes its values immediately; a lazy sequence would
                        // read them after `Name()` had moved the cursor to the end of the line.
                        var positions = Enumerable.Range(0, record.Int()).Select(_ => new SimPoint3D(record.Double(), record.Double(), record.Double())).ToList();
                        var normals = Enumerable.Range(0, record.Int()).Select(_ => new SimVector3D(record.Double(), record.Double(), record.Double())).ToList();
                        var indices = Enumerable.Range(0, record.Int()).Select(_ => record.Int()).ToList();
                        name = record.Name();
                        if (IsDuplicate()) return;
                        // Takes the vertex through the constructor and sets the size, rotation and
                        // mesh lists afterwards.
                        geometry = new ProxyGeometry(id, layer, name, vertex)
                        {
                            Size = size,
                            Rotation = rotation,
                            Positions = positions,
                            Normals = normals,
                            Indices = indices,
                        };
                    }
                    break;
            }

            // Visibility and color are applied to every kind in one place after construction.
            geometry.IsVisible = visible;
            geometry.Color = new DerivedColor(color, fromParent);
            geometries.Add(id, geometry);

            // Checked after the whole line is parsed, so the name is known for the error and no
            // values are left unread.
            bool IsDuplicate()
            {
                if (geometries.ContainsKey(id) || layers.ContainsKey(id))
                {
                    errors.Add(new SimGeoIOError(SimGeoIOErrorReason.FailedSameId, new object[] { id, name }));
                    return true;
                }
                return false;
            }
        }

        #endregion

        #region Text helpers

        /// <summary>
        /// Shared by layers and geometries. It reports the line of the record doing the
        /// referencing, not the missing element's type.
        /// </summary>
        private static T Lookup<T>(Dictionary<ulong, T> elements, ulong id, Record record)
        {
            if (!elements.TryGetValue(id, out var element))
                throw new FormatException(string.Format("Line {0} references the missing element {1}", record.LineNumber, id));
            return element;
        }

        /// <summary>
        /// Empty texts are dropped: a null value or an empty nested `Join` leaves no double space
        /// that would shift the following values.
        /// </summary>
        private static string Join(params object[] values)
        {
            return string.Join(" ", values.Select(ToText).Where(x => x.Length > 0));
        }

        /// <summary>
        /// Produces text that the `Record` parsers read back in invariant culture, whatever the
        /// current culture.
        /// </summary>
        private static string ToText(object value)
        {
            switch (value)
            {
                // Booleans as "1"/"0"; `Record.Bool` treats any token other than "1" as False.
                case bool b: return b ? "1" : "0";
                // The round-trip format lets the double parse back to the same value.
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                // Covers integers, ids and enums; for an enum the default format yields its name.
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return value?.ToString() ?? "";
            }
        }

        private static string ColorText(SimColor color)
        {
            // Eight hex digits in ARGB order: A=255, R=0, G=128, B=64 gives "FF008040".
            // `Record.Color` shifts the parsed number back into the same bytes.
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Backslashes are doubled first, so the backslashes added for line breaks are not doubled
        /// again. A name of A, newline, B becomes ":A\nB" with a literal backslash and n. Spaces
        /// are left as they are because the name always ends the line.
        /// </summary>
        private static string Escape(string name)
        {
            //Prefix keeps empty names as one value
            return ":" + (name ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        /// <summary>
        /// Reads the values of one line
        /// </summary>
        private class Record
        {
            /// <summary>
            /// The first token of the line, read in the constructor.
            /// </summary>
            public string Tag { get; }
            public int LineNumber { get; }
            private string line;
            /// <summary>
            /// Index of the next unread character; each reader method advances it past one value.
            /// </summary>
            private int position;

            public Record(string line, int lineNumber)
            {
                this.line = line;
                this.LineNumber = lineNumber;
                this.Tag = Text();
            }

            public string Text()
            {
                // Also catches a cursor one past the end after the last token, since `Text` sets
                // it to `end + 1`.
                if (position >= line.Length)
                    throw new FormatException(string.Format("Line {0} is too short", LineNumber));
                // Two spaces in a row yield an empty token, which the number parsers then reject.
                int end = line.IndexOf(' ', position);
                if (end < 0)
                    end = line.Length;
                var result = line.Substring(position, end - position);
                position = end + 1;
                return result;
            }

            public ulong ULong() { return ParseULong(Text()); }
            /// <summary>
            /// Public so a token already read as text can still be parsed, for example after
            /// checking it against "-".
            /// </summary>
            public ulong ParseULong(string text)
            {
                if (!ulong.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
                    throw new FormatException(string.Format("Invalid id in line {0}", LineNumber));
                return value;
            }
            public long Long() { return ParseLong(Text()); }
            public long ParseLong(string text)
            {
                if (!long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
                    throw new FormatException(string.Format("Invalid id in line {0}", LineNumber));
                return value;
            }
            public int Int()
            {
                if (!int.TryParse(Text(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
                    throw new FormatException(string.Format("Invalid number in line {0}", LineNumber));
                return value;
            }
            public double Double()
            {
                if (!double.TryParse(Text(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                    throw new FormatException(string.Format("Invalid number in line {0}", LineNumber));
                return value;
            }
            /// <summary>
            /// Does not validate: any token other than "1" gives False.
            /// </summary>
            public bool Bool() { return Text() == "1"; }
            public SimColor Color()
            {
                // Parsed as hex without a prefix, matching the eight digits `ColorText` writes.
                if (!uint.TryParse(Text(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
                    throw new FormatException(string.Format("Invalid color in line {0}", LineNumber));
                return SimColor.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            }
            /// <summary>
            /// Requires the ':' that `Escape` puts in front of every name, so an empty name still
            /// counts as present.
            /// </summary>
            public string Name()
            {
                if (position >= line.Length || line[position] != ':')
                    throw new FormatException(string.Format("Missing name in line {0}", LineNumber));
                var raw = line.Substring(position + 1);
                // Takes the rest of the line, so any further read on this record throws "too
                // short".
                position = line.Length;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < raw.Length; i++)
                {
                    // A backslash followed by 'n' or 'r' becomes a line break character; followed
                    // by anything else it yields that character, so a doubled backslash gives one.
                    // A lone trailing backslash is kept as it is.
                    if (raw[i] == '\\' && i + 1 < raw.Length)
                    {
                        i++;
                        sb.Append(raw[i] == 'n' ? '\n' : raw[i] == 'r' ? '\r' : raw[i]);
                    }
                    else
                        sb.Append(raw[i]);
                }
                return sb.ToString();
            }
        }

        #endregion
    }
}
