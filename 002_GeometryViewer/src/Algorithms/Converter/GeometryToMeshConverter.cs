using GeometryViewer.Model;
using GeometryViewer.Model.Rendering;
using GeometryViewer.View.ColoringEffects;
using HelixToolkit.SharpDX.Core;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.Algorithms.Converter
{
    /// <summary>
    /// Converts geometry into the 3D models shown in the viewport
    /// </summary>
    public static class GeometryToMeshConverter
    {
        /// <summary>
        /// The color of selected geometry
        /// </summary>
        private static readonly Color4 SelectedColor = new Color4(1.0f, 0.55f, 0.0f, 1.0f);
        /// <summary>
        /// The color of the active geometry
        /// </summary>
        private static readonly Color4 ActiveColor = new Color4(1.0f, 0.85f, 0.0f, 1.0f);

        /// <summary>
        /// Creates the (empty) 3D models for a geometry model
        /// </summary>
        /// <param name="model">The geometry model. Stored in the Tag of each 3D model. May be null</param>
        /// <returns>The 3D models</returns>
        public static RenderingGeometry ConvertEmpty(GeometryModel model)
        {
            var points = new PointGeometryModel3D() { Geometry = new PointGeometry3D(), Tag = model, DataContext = new Vertex[0] };
            var lines = new LineGeometryModel3D() { Geometry = new LineGeometry3D(), Tag = model, DataContext = new Edge[0] };
            var mesh = new MeshGeometryModel3D() { Geometry = new MeshGeometry3D(), Tag = model, DataContext = new Face[0] };
            var proxies = new MeshGeometryModel3D() { Geometry = new MeshGeometry3D(), Tag = model, DataContext = new ProxyGeometry[0] };
            return new RenderingGeometry(model, points, lines, mesh, proxies);
        }

        /// <summary>
        /// Replaces the points of a point model by the visible vertices. The DataContext of the model holds the drawn vertices
        /// in the order of the points
        /// </summary>
        /// <param name="model">The point model</param>
        /// <param name="vertices">The vertices</param>
        /// <param name="selection">The selection which determines the highlighted vertices</param>
        /// <param name="colorEffects">The effects applied to the colors</param>
        public static void UpdateModel(PointGeometryModel3D model, IEnumerable<Vertex> vertices, GeometrySelectionModel selection,
            List<IColorEffect> colorEffects)
        {
            var drawn = vertices.Where(x => x.IsActuallyVisible).ToArray();
            var geometry = new PointGeometry3D()
            {
                Positions = new Vector3Collection(),
                Indices = new IntCollection(),
                Colors = new Color4Collection(),
            };

            for (int i = 0; i < drawn.Length; i++)
            {
                geometry.Positions.Add(ToVector3(drawn[i].Position));
                geometry.Indices.Add(i);
                geometry.Colors.Add(GetColor(drawn[i], selection, colorEffects, 1.0f));
            }

            model.Geometry = geometry;
            model.DataContext = drawn;
        }

        /// <summary>
        /// Replaces the lines of a line model by the visible edges. The DataContext of the model holds the drawn edges
        /// in the order of the lines
        /// </summary>
        /// <param name="model">The line model</param>
        /// <param name="edges">The edges</param>
        /// <param name="selection">The selection which determines the highlighted edges</param>
        /// <param name="colorEffects">The effects applied to the colors</param>
        public static void UpdateModel(LineGeometryModel3D model, IEnumerable<Edge> edges, GeometrySelectionModel selection,
            List<IColorEffect> colorEffects)
        {
            var drawn = edges.Where(x => x.IsActuallyVisible).ToArray();
            var geometry = new LineGeometry3D()
            {
                Positions = new Vector3Collection(),
                Indices = new IntCollection(),
                Colors = new Color4Collection(),
            };

            for (int i = 0; i < drawn.Length; i++)
            {
                var color = GetColor(drawn[i], selection, colorEffects, 1.0f);
                geometry.Positions.Add(ToVector3(drawn[i].Vertices[0].Position));
                geometry.Positions.Add(ToVector3(drawn[i].Vertices[1].Position));
                geometry.Indices.Add(2 * i);
                geometry.Indices.Add(2 * i + 1);
                geometry.Colors.Add(color);
                geometry.Colors.Add(color);
            }

            model.Geometry = geometry;
            model.DataContext = drawn;
        }

        /// <summary>
        /// Replaces the triangles of a mesh model by the triangulated visible faces. The DataContext of the model holds the
        /// drawn faces
        /// </summary>
        /// <param name="model">The mesh model</param>
        /// <param name="faces">The faces</param>
        /// <param name="selection">The selection which determines the highlighted faces</param>
        /// <param name="cache">The cache of face triangulations</param>
        /// <param name="colorEffects">The effects applied to the colors</param>
        /// <param name="modifiedGeometry">Faces contained in this collection are always triangulated again. May be null</param>
        public static void UpdateModel(MeshGeometryModel3D model, IEnumerable<Face> faces, GeometrySelectionModel selection,
            GeometryConversionCache<Face> cache, List<IColorEffect> colorEffects, IEnumerable<BaseGeometry> modifiedGeometry = null)
        {
            var drawn = faces.Where(x => x.IsActuallyVisible).ToArray();
            var modified = modifiedGeometry != null ? new HashSet<BaseGeometry>(modifiedGeometry) : new HashSet<BaseGeometry>();
            var alpha = UserSettings.Instance.GeometryTransparency;

            var geometry = new MeshGeometry3D()
            {
                Positions = new Vector3Collection(),
                Normals = new Vector3Collection(),
                Indices = new IntCollection(),
                Colors = new Color4Collection(),
            };

            foreach (var face in drawn)
            {
                var polygon = face.Boundary.Edges.Select(x => ToVector3(x.StartVertex.Position)).ToList();
                var triangulation = cache.Get(face, polygon, modified.Contains(face));
                var color = GetColor(face, selection, colorEffects, alpha);
                var normal = face.Orientation == GeometricOrientation.Backward ? -triangulation.Normal : triangulation.Normal;

                AddTriangulation(geometry, triangulation, normal, color, face.Orientation == GeometricOrientation.Backward);
            }

            model.Geometry = geometry;
            model.DataContext = drawn;
        }

        /// <summary>
        /// Replaces the triangles of a mesh model by the visible proxy geometries. The DataContext of the model holds the
        /// drawn proxies
        /// </summary>
        /// <param name="model">The mesh model</param>
        /// <param name="proxies">The proxy geometries</param>
        /// <param name="selection">The selection which determines the highlighted proxies</param>
        /// <param name="colorEffects">The effects applied to the colors</param>
        public static void UpdateModel(MeshGeometryModel3D model, IEnumerable<ProxyGeometry> proxies, GeometrySelectionModel selection,
            List<IColorEffect> colorEffects)
        {
            var drawn = proxies.Where(x => x.IsActuallyVisible).ToArray();
            var geometry = new MeshGeometry3D()
            {
                Positions = new Vector3Collection(),
                Normals = new Vector3Collection(),
                Indices = new IntCollection(),
                Colors = new Color4Collection(),
            };

            foreach (var proxy in drawn)
            {
                var color = GetColor(proxy, selection, colorEffects, 1.0f);
                var transform = ProxyTransform(proxy);
                int offset = geometry.Positions.Count;

                for (int i = 0; i < proxy.Positions.Count; i++)
                {
                    geometry.Positions.Add(ToVector3(transform.Transform(proxy.Positions[i])));
                    var normal = i < proxy.Normals.Count ? transform.Transform(proxy.Normals[i]) : new SimVector3D(0, 0, 1);
                    normal.Normalize();
                    geometry.Normals.Add(new Vector3((float)normal.X, (float)normal.Y, (float)normal.Z));
                    geometry.Colors.Add(color);
                }
                geometry.Indices.AddRange(proxy.Indices.Select(x => x + offset));
            }

            model.Geometry = geometry;
            model.DataContext = drawn;
        }

        /// <summary>
        /// The transformation from the local coordinates of a proxy into world coordinates: size, rotation and the position of its vertex
        /// </summary>
        private static SimMatrix3D ProxyTransform(ProxyGeometry proxy)
        {
            var transform = SimMatrix3D.Identity;
            transform.Scale(proxy.Size);
            transform.Rotate(proxy.Rotation);
            transform.Translate((SimVector3D)proxy.Vertex.Position);
            return transform;
        }

        /// <summary>
        /// Appends a triangulation to a mesh
        /// </summary>
        internal static void AddTriangulation(MeshGeometry3D geometry, CachedTriangulation triangulation, Vector3 normal, Color4 color, bool flip)
        {
            int offset = geometry.Positions.Count;
            foreach (var p in triangulation.Positions)
            {
                geometry.Positions.Add(p);
                geometry.Normals.Add(normal);
                geometry.Colors.Add(color);
            }

            for (int i = 0; i + 2 < triangulation.Indices.Count; i += 3)
            {
                geometry.Indices.Add(offset + triangulation.Indices[i]);
                if (flip)
                {
                    geometry.Indices.Add(offset + triangulation.Indices[i + 2]);
                    geometry.Indices.Add(offset + triangulation.Indices[i + 1]);
                }
                else
                {
                    geometry.Indices.Add(offset + triangulation.Indices[i + 1]);
                    geometry.Indices.Add(offset + triangulation.Indices[i + 2]);
                }
            }
        }

        /// <summary>
        /// The color in which a geometry is drawn: its own color changed by the color effects, or the highlight color when it is selected
        /// </summary>
        private static Color4 GetColor(BaseGeometry geometry, GeometrySelectionModel selection, List<IColorEffect> colorEffects, float alpha)
        {
            if (selection != null && selection.ActiveGeometry == geometry)
                return new Color4(ActiveColor.Red, ActiveColor.Green, ActiveColor.Blue, alpha);
            if (selection != null && selection.IsSelected(geometry))
                return new Color4(SelectedColor.Red, SelectedColor.Green, SelectedColor.Blue, alpha);

            SimColor color = geometry.Color.Color;
            if (colorEffects != null)
            {
                foreach (var effect in colorEffects)
                    color = effect.GetColor(geometry, color);
            }

            return new Color4(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, color.A / 255.0f * alpha);
        }

        internal static Vector3 ToVector3(SimPoint3D point)
        {
            return new Vector3((float)point.X, (float)point.Y, (float)point.Z);
        }
    }
}
