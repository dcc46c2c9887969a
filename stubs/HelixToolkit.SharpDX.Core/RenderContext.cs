// Stand-in for HelixToolkit.SharpDX.Core: RenderContext, which holds the view, projection and viewport matrices of
// a viewport. There is no render host: nothing is drawn.
using HelixToolkit.SharpDX.Core.Render;
using SharpDX;

namespace HelixToolkit.SharpDX.Core
{
    /// <summary>
    /// The matrices of one view of a viewport
    /// </summary>
    public sealed class RenderContext
    {
        /// <summary>
        /// The camera's view matrix
        /// </summary>
        public Matrix ViewMatrix { get; set; } = Matrix.Identity;
        /// <summary>
        /// The camera's projection matrix
        /// </summary>
        public Matrix ProjectionMatrix { get; set; } = Matrix.Identity;
        /// <summary>
        /// Width of the view in pixels
        /// </summary>
        public double ActualWidth { get; set; }
        /// <summary>
        /// Height of the view in pixels
        /// </summary>
        public double ActualHeight { get; set; }

        /// <summary>
        /// Maps normalized device coordinates to pixels, with the origin at the top left and Y growing downward
        /// </summary>
        public Matrix ViewportMatrix
        {
            get
            {
                return new Matrix(
                    (float)(ActualWidth / 2), 0, 0, 0,
                    0, (float)(-ActualHeight / 2), 0, 0,
                    0, 0, 1, 0,
                    (float)(ActualWidth / 2), (float)(ActualHeight / 2), 0, 1);
            }
        }

        /// <summary>
        /// Maps world space to pixels: view, projection and viewport matrix in one
        /// </summary>
        public Matrix ScreenViewProjectionMatrix => ViewMatrix * ProjectionMatrix * ViewportMatrix;

        /// <summary>
        /// The render host drawing this view. The stand-in draws nothing and has none, so this is always null.
        /// </summary>
        public IRenderHost RenderHost => null;
    }
}
