// Stand-in for HelixToolkit.Wpf.SharpDX: MeshGeometryModel3D, LineGeometryModel3D and PointGeometryModel3D. Each
// holds its geometry and answers ray hit tests against it; none draws anything.
using HelixToolkit.SharpDX.Core;
using HelixToolkit.SharpDX.Core.Model.Scene;
using SharpDX;
using System;
using System.Collections.Generic;
using System.Windows;

namespace HelixToolkit.Wpf.SharpDX
{
    /// <summary>
    /// Shows a <see cref="MeshGeometry3D"/>
    /// </summary>
    public class MeshGeometryModel3D : GeometryModel3D
    {
        /// <summary>
        /// Dependency property of <see cref="IsTransparent"/>
        /// </summary>
        public static readonly DependencyProperty IsTransparentProperty =
            DependencyProperty.Register(nameof(IsTransparent), typeof(bool), typeof(MeshGeometryModel3D), new PropertyMetadata(false));

        /// <summary>
        /// Whether the mesh is drawn in the transparent pass
        /// </summary>
        public bool IsTransparent
        {
            get { return (bool)GetValue(IsTransparentProperty); }
            set { SetValue(IsTransparentProperty, value); }
        }

        /// <inheritdoc />
        protected override SceneNode OnCreateSceneNode()
        {
            return new MeshNode();
        }

        /// <inheritdoc />
        internal override bool HitTest(RenderContext context, Ray rayWS, List<HitTestResult> hits)
        {
            var geometry = Geometry as MeshGeometry3D;
            if (geometry == null || geometry.Positions == null || geometry.Positions.Count == 0
                || geometry.Indices == null || geometry.Indices.Count == 0)
                return false;

            var modelMatrix = TotalModelMatrix;
            var inverse = modelMatrix;
            inverse.Invert();
            if (inverse == Matrix.Zero)
                return false;

            // The ray is moved into the mesh's space so the triangles need not be transformed
            var ray = new Ray(Vector3.TransformCoordinate(rayWS.Position, inverse), Vector3.TransformNormal(rayWS.Direction, inverse));
            var bound = geometry.Bound;
            if (!ray.Intersects(ref bound))
                return false;

            HitTestResult nearest = null;
            int index = 0;
            foreach (var triangle in geometry.Triangles)
            {
                var p0 = triangle.P0;
                var p1 = triangle.P1;
                var p2 = triangle.P2;
                if (Collision.RayIntersectsTriangle(ref ray, ref p0, ref p1, ref p2, out float d) && d > 0)
                {
                    var pointWorld = Vector3.TransformCoordinate(ray.Position + ray.Direction * d, modelMatrix);
                    var distance = (rayWS.Position - pointWorld).Length();
                    if (nearest == null || distance < nearest.Distance)
                    {
                        var v0 = Vector3.TransformCoordinate(p0, modelMatrix);
                        var v1 = Vector3.TransformCoordinate(p1, modelMatrix);
                        var v2 = Vector3.TransformCoordinate(p2, modelMatrix);
                        var normal = Vector3.Cross(v1 - v0, v2 - v0);
                        normal.Normalize();
                        nearest = new HitTestResult
                        {
                            IsValid = true,
                            ModelHit = this,
                            PointHit = pointWorld,
                            Distance = distance,
                            NormalAtHit = normal,
                            TriangleIndices = new Tuple<int, int, int>(geometry.Indices[index * 3], geometry.Indices[index * 3 + 1], geometry.Indices[index * 3 + 2]),
                            Tag = index,
                            Geometry = geometry,
                        };
                    }
                }
                index++;
            }

            if (nearest == null)
                return false;
            hits.Add(nearest);
            return true;
        }
    }

    /// <summary>
    /// Shows a <see cref="LineGeometry3D"/>
    /// </summary>
    public class LineGeometryModel3D : GeometryModel3D
    {
        /// <summary>
        /// Largest distance in pixels between the ray and a line that still counts as a hit
        /// </summary>
        private const float HitTestThickness = 1.0f;

        /// <inheritdoc />
        protected override SceneNode OnCreateSceneNode()
        {
            // Gives a plain scene node, so its render core stays null, where HelixToolkit creates
            // a line node with a line render core.
            return new SceneNode();
        }

        /// <inheritdoc />
        internal override bool HitTest(RenderContext context, Ray rayWS, List<HitTestResult> hits)
        {
            var geometry = Geometry as LineGeometry3D;
            if (geometry == null)
                return false;
            var hitContext = new HitTestContext(context, ref rayWS);
            // Passes the fixed one-pixel thickness, where HelixToolkit's line model reads a
            // settable HitTestThickness property.
            return geometry.HitTest(hitContext, TotalModelMatrix, ref hits, this, HitTestThickness);
        }
    }

    /// <summary>
    /// Shows a <see cref="PointGeometry3D"/>
    /// </summary>
    public class PointGeometryModel3D : GeometryModel3D
    {
        /// <summary>
        /// Largest distance in pixels between the ray and a point that still counts as a hit
        /// </summary>
        private const float HitTestThickness = 4.0f;

        /// <inheritdoc />
        protected override SceneNode OnCreateSceneNode()
        {
            // Gives a plain scene node, so its render core stays null, where HelixToolkit creates
            // a point node with a point render core.
            return new SceneNode();
        }

        /// <inheritdoc />
        internal override bool HitTest(RenderContext context, Ray rayWS, List<HitTestResult> hits)
        {
            var geometry = Geometry as PointGeometry3D;
            if (geometry == null || geometry.Positions == null)
                return false;

            var modelMatrix = TotalModelMatrix;
            var screenMatrix = context.ScreenViewProjectionMatrix;
            var rayScreen = Vector3.TransformCoordinate(rayWS.Position + rayWS.Direction, screenMatrix);

            HitTestResult nearest = null;
            int index = 0;
            foreach (var position in geometry.Positions)
            {
                var pointWorld = Vector3.TransformCoordinate(position, modelMatrix);
                // Only points in front of the camera can be under the cursor
                if (Vector3.Dot(pointWorld - rayWS.Position, rayWS.Direction) > 0)
                {
                    var pointScreen = Vector3.TransformCoordinate(pointWorld, screenMatrix);
                    var screenDistance = new Vector2(pointScreen.X - rayScreen.X, pointScreen.Y - rayScreen.Y).Length();
                    var distance = (rayWS.Position - pointWorld).Length();
                    // Uses the fixed four-pixel thickness, where HelixToolkit's point model reads
                    // a settable HitTestThickness property.
                    if (screenDistance <= HitTestThickness && (nearest == null || distance < nearest.Distance))
                    {
                        nearest = new HitTestResult
                        {
                            IsValid = true,
                            ModelHit = this,
                            PointHit = pointWorld,
                            Distance = distance,
                            Tag = index,
                            Geometry = geometry,
                        };
                    }
                }
                index++;
            }

            if (nearest == null)
                return false;
            hits.Add(nearest);
            return true;
        }
    }
}
