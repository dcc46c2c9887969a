// Stand-in for HelixToolkit.Wpf.SharpDX: Camera and PerspectiveCamera. A camera holds its position and directions
// and makes the view and projection matrices of a viewport from them. Camera moves happen at once: nothing is
// animated.
using SharpDX;
using System;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf.SharpDX
{
    /// <summary>
    /// Base class of the cameras of a <see cref="Viewport3DX"/>
    /// </summary>
    public abstract class Camera
    {
        /// <summary>
        /// The position of the camera
        /// </summary>
        public Point3D Position { get; set; } = new Point3D(0, 0, 5);
        /// <summary>
        /// The direction the camera looks in; its length is the distance to the point looked at
        /// </summary>
        public Vector3D LookDirection { get; set; } = new Vector3D(0, 0, -5);
        /// <summary>
        /// The up direction of the camera
        /// </summary>
        public Vector3D UpDirection { get; set; } = new Vector3D(0, 1, 0);

        /// <summary>
        /// Turns the camera to look at <paramref name="target"/> from <paramref name="lookDirection"/>
        /// </summary>
        /// <param name="target">The point to look at</param>
        /// <param name="lookDirection">The new look direction; the camera is placed at target - lookDirection</param>
        /// <param name="upDirection">The new up direction</param>
        /// <param name="animationTime">Duration of the move in milliseconds. The stand-in moves at once.</param>
        public void LookAt(Point3D target, Vector3D lookDirection, Vector3D upDirection, double animationTime)
        {
            this.Position = target - lookDirection;
            this.LookDirection = lookDirection;
            this.UpDirection = upDirection;
        }

        /// <summary>
        /// Returns the view matrix of the camera
        /// </summary>
        /// <returns>The matrix transforming world space into the camera's space</returns>
        public Matrix3D GetViewMatrix3D()
        {
            var m = CreateViewMatrix();
            return new Matrix3D(m.M11, m.M12, m.M13, m.M14,
                                m.M21, m.M22, m.M23, m.M24,
                                m.M31, m.M32, m.M33, m.M34,
                                m.M41, m.M42, m.M43, m.M44);
        }

        /// <summary>
        /// Makes the right handed view matrix from position, look and up direction
        /// </summary>
        internal Matrix CreateViewMatrix()
        {
            var position = new Vector3((float)Position.X, (float)Position.Y, (float)Position.Z);
            var target = position + new Vector3((float)LookDirection.X, (float)LookDirection.Y, (float)LookDirection.Z);
            var up = new Vector3((float)UpDirection.X, (float)UpDirection.Y, (float)UpDirection.Z);
            return Matrix.LookAtRH(position, target, up);
        }

        /// <summary>
        /// Makes the projection matrix for a view of the given width to height ratio
        /// </summary>
        internal abstract Matrix CreateProjectionMatrix(double aspectRatio);
    }

    /// <summary>
    /// A camera with a perspective projection and a field of view of 45 degrees
    /// </summary>
    public class PerspectiveCamera : Camera
    {
        private const double FieldOfView = 45.0;

        /// <summary>
        /// Distance from the camera to the near clipping plane
        /// </summary>
        public double NearPlaneDistance { get; set; } = 0.001;
        /// <summary>
        /// Distance from the camera to the far clipping plane
        /// </summary>
        public double FarPlaneDistance { get; set; } = 100.0;

        /// <summary>
        /// Moves the camera back along its look direction until <paramref name="bounds"/> fits into the view
        /// </summary>
        /// <param name="viewport">The viewport the camera shows</param>
        /// <param name="bounds">The box to show</param>
        /// <param name="animationTime">Duration of the move in milliseconds. The stand-in moves at once.</param>
        public void ZoomExtents(Viewport3DX viewport, Rect3D bounds, double animationTime)
        {
            if (bounds.IsEmpty)
                return;

            var diagonal = new Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ);
            var center = bounds.Location + diagonal * 0.5;
            double radius = diagonal.Length * 0.5;

            // The smaller of the horizontal and vertical field of view decides the distance
            double verticalFov = FieldOfView * Math.PI / 180.0;
            double aspectRatio = viewport.ActualHeight > 0 ? viewport.ActualWidth / viewport.ActualHeight : 1.0;
            double horizontalFov = 2.0 * Math.Atan(Math.Tan(verticalFov / 2.0) * aspectRatio);
            double distance = radius / Math.Sin(Math.Min(verticalFov, horizontalFov) / 2.0);

            var direction = LookDirection;
            direction.Normalize();
            LookAt(center, direction * distance, UpDirection, animationTime);
        }

        /// <inheritdoc />
        internal override Matrix CreateProjectionMatrix(double aspectRatio)
        {
            return Matrix.PerspectiveFovRH((float)(FieldOfView * Math.PI / 180.0), (float)aspectRatio,
                (float)NearPlaneDistance, (float)FarPlaneDistance);
        }
    }
}
