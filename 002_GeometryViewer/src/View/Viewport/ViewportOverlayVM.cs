using GeometryViewer.Model;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// View model of the overlay drawn above the viewport: the snap marker, the 2D coordinate system and the gizmos
    /// of the transform operations. Also finds the point the cursor snaps to.
    /// </summary>
    public class ViewportOverlayVM : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// The viewport this overlay belongs to
        /// </summary>
        public CustomViewportVM ParentVM { get; }

        /// <summary>
        /// The kind of the current snap. <see cref="SnapModeEnum.None"/> when the cursor does not snap
        /// </summary>
        public SnapModeEnum Mode
        {
            get { return mode; }
            private set
            {
                if (mode != value)
                {
                    mode = value;
                    NotifyPropertyChanged();
                    NotifyPropertyChanged(nameof(IsSnapVisible));
                }
            }
        }
        private SnapModeEnum mode = SnapModeEnum.None;

        /// <summary>
        /// True when a snap marker is shown
        /// </summary>
        public bool IsSnapVisible => Mode != SnapModeEnum.None;

        /// <summary>
        /// The position of the snap marker in screen coordinates of the viewport
        /// </summary>
        public Point Position
        {
            get { return position; }
            private set { position = value; NotifyPropertyChanged(); }
        }
        private Point position;

        /// <summary>
        /// The snapped point in world coordinates. Only valid while <see cref="Mode"/> is not <see cref="SnapModeEnum.None"/>
        /// </summary>
        public Point3D Position3D { get; private set; }

        /// <summary>
        /// The geometry the cursor snapped to (a vertex for point snaps, an edge for line and middle snaps), or null
        /// </summary>
        public BaseGeometry SnapGeometry { get; private set; }

        /// <summary>
        /// Geometry that may not be snapped to, for example the geometry that is currently moved
        /// </summary>
        public HashSet<BaseGeometry> SnapIgnoreGeometry { get; } = new HashSet<BaseGeometry>();

        /// <summary>
        /// Directions (starting at <see cref="SnapReferencePoint"/>) along which the cursor snaps
        /// </summary>
        public List<Vector3D> SnapDirection { get; } = new List<Vector3D>();

        /// <summary>
        /// The start point of the direction snaps
        /// </summary>
        public Point3D SnapReferencePoint { get; set; }

        /// <summary>
        /// True when the 2D coordinate system of the view plane is shown
        /// </summary>
        public bool Show2DCoordinateSystem
        {
            get { return show2DCoordinateSystem; }
            set
            {
                if (show2DCoordinateSystem != value)
                {
                    show2DCoordinateSystem = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool show2DCoordinateSystem = false;

        /// <summary>
        /// The reference point of the running transformation in world coordinates
        /// </summary>
        public Point3D TransformReferencePoint
        {
            get { return transformReferencePoint; }
            set
            {
                transformReferencePoint = value;
                NotifyPropertyChanged();
                UpdateGizmos();
            }
        }
        private Point3D transformReferencePoint;

        /// <summary>
        /// The reference point of the running transformation projected into the viewport
        /// </summary>
        public Point TransformReferencePoint2D
        {
            get { return transformReferencePoint2D; }
            private set { transformReferencePoint2D = value; NotifyPropertyChanged(); }
        }
        private Point transformReferencePoint2D;

        /// <summary>
        /// The radius (in screen units) of the scale gizmo, the distance between the reference point and the cursor
        /// </summary>
        public double ScaleGizmoRadius
        {
            get { return scaleGizmoRadius; }
            set { scaleGizmoRadius = value; NotifyPropertyChanged(); }
        }
        private double scaleGizmoRadius;

        /// <summary>
        /// True while the scale gizmo is shown
        /// </summary>
        public bool IsScaleGizmoEnabled
        {
            get { return isScaleGizmoEnabled; }
            set { isScaleGizmoEnabled = value; NotifyPropertyChanged(); }
        }
        private bool isScaleGizmoEnabled;

        /// <summary>
        /// True while the marker of the transformation reference point is shown
        /// </summary>
        public bool IsTransformReferencePointGizmoEnabled
        {
            get { return isTransformReferencePointGizmoEnabled; }
            set { isTransformReferencePointGizmoEnabled = value; NotifyPropertyChanged(); }
        }
        private bool isTransformReferencePointGizmoEnabled;

        #endregion

        /// <summary>
        /// Initializes a new instance of the ViewportOverlayVM class
        /// </summary>
        /// <param name="parentVM">The viewport this overlay belongs to</param>
        public ViewportOverlayVM(CustomViewportVM parentVM)
        {
            this.ParentVM = parentVM;
            UserSettings.Instance.PropertyChanged += this.UserSettings_PropertyChanged;
        }

        #region Snapping

        /// <summary>
        /// Searches the point the cursor snaps to and shows the snap marker there.
        /// Points are preferred over middle points, middle points over lines and lines over directions.
        /// </summary>
        /// <param name="ray">The ray through the cursor</param>
        /// <param name="mousePosition">The cursor position in the viewport</param>
        /// <param name="viewport">The viewport</param>
        /// <param name="allowedModes">The snap modes the calling operation allows</param>
        public void HandleSnap(Ray ray, Point mousePosition, Viewport3DX viewport, SnapModeEnum allowedModes)
        {
            var settings = UserSettings.Instance;
            var visibleModels = ParentVM.ParentVM.Models.Select(x => x.Geometry).Where(x => x != null).ToList();

            SnapModeEnum foundMode = SnapModeEnum.None;
            BaseGeometry foundGeometry = null;
            Point3D foundPosition = new Point3D();
            double bestDistance = double.PositiveInfinity;

            //Points
            if (allowedModes.HasFlag(SnapModeEnum.Point) && settings.IsPointSnapEnabled)
            {
                foreach (var vertex in visibleModels.SelectMany(x => x.Vertices))
                {
                    if (!vertex.IsActuallyVisible || SnapIgnoreGeometry.Contains(vertex))
                        continue;

                    var p3d = new Point3D(vertex.Position.X, vertex.Position.Y, vertex.Position.Z);
                    var dist = ScreenDistance(viewport, p3d, mousePosition);
                    if (dist < settings.SnapPointDistance && dist < bestDistance)
                    {
                        bestDistance = dist;
                        foundMode = SnapModeEnum.Point;
                        foundGeometry = vertex;
                        foundPosition = p3d;
                    }
                }
            }

            //Middle of edges
            if (foundMode == SnapModeEnum.None && allowedModes.HasFlag(SnapModeEnum.Middle) && settings.IsMiddleSnapEnabled)
            {
                foreach (var edge in SnappableEdges(visibleModels))
                {
                    var p0 = edge.Vertices[0].Position;
                    var p1 = edge.Vertices[1].Position;
                    var middle = new Point3D((p0.X + p1.X) / 2.0, (p0.Y + p1.Y) / 2.0, (p0.Z + p1.Z) / 2.0);
                    var dist = ScreenDistance(viewport, middle, mousePosition);
                    if (dist < settings.SnapPointDistance && dist < bestDistance)
                    {
                        bestDistance = dist;
                        foundMode = SnapModeEnum.Middle;
                        foundGeometry = edge;
                        foundPosition = middle;
                    }
                }
            }

            //Edges
            if (foundMode == SnapModeEnum.None && allowedModes.HasFlag(SnapModeEnum.Line) && settings.IsLineSnapEnabled)
            {
                foreach (var edge in SnappableEdges(visibleModels))
                {
                    var p0 = edge.Vertices[0].Position;
                    var p1 = edge.Vertices[1].Position;
                    var closest = ClosestPointOnSegment(ray,
                        new Vector3D(p0.X, p0.Y, p0.Z), new Vector3D(p1.X, p1.Y, p1.Z), true);
                    var dist = ScreenDistance(viewport, closest, mousePosition);
                    if (dist < settings.SnapLineDistance && dist < bestDistance)
                    {
                        bestDistance = dist;
                        foundMode = SnapModeEnum.Line;
                        foundGeometry = edge;
                        foundPosition = closest;
                    }
                }
            }

            //Directions
            if (foundMode == SnapModeEnum.None && allowedModes.HasFlag(SnapModeEnum.Direction) && settings.IsDirectionSnapEnabled)
            {
                var start = (Vector3D)SnapReferencePoint;
                foreach (var direction in SnapDirection)
                {
                    if (direction.LengthSquared < 1e-12)
                        continue;

                    var closest = ClosestPointOnSegment(ray, start, start + direction, false);
                    // Only the half line in the given direction counts
                    if (Vector3D.DotProduct(closest - SnapReferencePoint, direction) <= 0)
                        continue;

                    var dist = ScreenDistance(viewport, closest, mousePosition);
                    if (dist < settings.SnapDirectionDistance && dist < bestDistance)
                    {
                        bestDistance = dist;
                        foundMode = SnapModeEnum.Direction;
                        foundGeometry = null;
                        foundPosition = closest;
                    }
                }
            }

            this.SnapGeometry = foundGeometry;
            this.Position3D = foundPosition;
            if (foundMode != SnapModeEnum.None)
                this.Position = viewport.Project(foundPosition);
            this.Mode = foundMode;
        }

        /// <summary>
        /// Hides the snap marker and forgets the snapped geometry
        /// </summary>
        public void HideSnap()
        {
            this.SnapGeometry = null;
            this.Mode = SnapModeEnum.None;
        }

        /// <summary>
        /// Ends the current snap: hides the marker and clears the snap directions
        /// </summary>
        public void CancelSnap()
        {
            HideSnap();
            this.SnapDirection.Clear();
        }

        private IEnumerable<Edge> SnappableEdges(IEnumerable<GeometryModelData> models)
        {
            return models.SelectMany(x => x.Edges).Where(x => x.IsActuallyVisible && !SnapIgnoreGeometry.Contains(x) &&
                !x.Vertices.Any(v => SnapIgnoreGeometry.Contains(v)));
        }

        private static double ScreenDistance(Viewport3DX viewport, Point3D point, Point mousePosition)
        {
            var projected = viewport.Project(point);
            return (projected - mousePosition).Length;
        }

        /// <summary>
        /// Returns the point on the line (or segment) p0-p1 that is closest to the ray
        /// </summary>
        private static Point3D ClosestPointOnSegment(Ray ray, Vector3D p0, Vector3D p1, bool clampToSegment)
        {
            var rayOrigin = new Vector3D(ray.Position.X, ray.Position.Y, ray.Position.Z);
            var rayDirection = new Vector3D(ray.Direction.X, ray.Direction.Y, ray.Direction.Z);
            var lineDirection = p1 - p0;

            var w0 = p0 - rayOrigin;
            double a = Vector3D.DotProduct(lineDirection, lineDirection);
            double b = Vector3D.DotProduct(lineDirection, rayDirection);
            double c = Vector3D.DotProduct(rayDirection, rayDirection);
            double d = Vector3D.DotProduct(lineDirection, w0);
            double e = Vector3D.DotProduct(rayDirection, w0);

            double denominator = a * c - b * b;
            double t = 0.0;
            if (Math.Abs(denominator) > 1e-12)
                t = (b * e - c * d) / denominator;
            else if (a > 1e-12)
                t = -d / a;

            if (clampToSegment)
                t = Math.Max(0.0, Math.Min(1.0, t));

            return (Point3D)(p0 + t * lineDirection);
        }

        #endregion

        /// <summary>
        /// Recomputes the screen positions of the gizmos after the camera has changed
        /// </summary>
        public void UpdateGizmos()
        {
            if (ParentVM.ViewportControl != null)
            {
                this.TransformReferencePoint2D = ParentVM.ViewportControl.Project(this.TransformReferencePoint);
                if (this.Mode != SnapModeEnum.None)
                    this.Position = ParentVM.ViewportControl.Project(this.Position3D);
            }
        }

        private void UserSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A snap mode that was switched off must not stay visible
            if (e.PropertyName == nameof(UserSettings.IsPointSnapEnabled) || e.PropertyName == nameof(UserSettings.IsLineSnapEnabled) ||
                e.PropertyName == nameof(UserSettings.IsMiddleSnapEnabled) || e.PropertyName == nameof(UserSettings.IsDirectionSnapEnabled))
            {
                HideSnap();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                UserSettings.Instance.PropertyChanged -= this.UserSettings_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
