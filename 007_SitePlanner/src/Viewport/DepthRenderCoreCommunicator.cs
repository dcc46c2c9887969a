using System.Windows;

namespace SitePlanner.Viewport
{
    /// <summary>
    /// Is used to transfer information between the <see cref="DepthRenderCore"/> and its listeners.
    /// </summary>
    public class DepthRenderCoreCommunicator
    {
        /// <summary>
        /// Reference to the <see cref="DepthRenderCore"/>. <br/>
        /// This can be null.
        /// </summary>
        public DepthRenderCore Core { get; set; }

        /// <inheritdoc cref="DepthRenderCore.MouseClickPoint"/>
        public Point MouseClickPoint 
        {
            // Returns a default point while no core is attached, and setters are ignored then.
            get => this.Core?.MouseClickPoint ?? new Point();
            set { if (this.Core != null) this.Core.MouseClickPoint = value; }
        }

        /// <inheritdoc cref="DepthRenderCore.SamplePointNextFrame"/>
        public bool SamplePointNextFrame
        {
            get => this.Core != null && this.Core.SamplePointNextFrame;
            set { if (this.Core != null) this.Core.SamplePointNextFrame = value; }
        }

        /// <summary>
        /// The handler for returning the sample point from
        /// the <see cref="DepthRenderCore"/> to its listeners.
        /// </summary>
        /// <param name="sender">the <see cref="DepthRenderCore"/></param>
        /// <param name="ndcPoint">the normalized device coordinates of the point under the mouse pointer</param>
        public delegate void ReturnNDCPointHandler(object sender, System.Windows.Media.Media3D.Point4D ndcPoint);
        /// <inheritdoc cref="ReturnNDCPointHandler"/>
        public event ReturnNDCPointHandler ReturnNDCPoint;

        /// <inheritdoc cref="ReturnNDCPointHandler"/>
        public void OnReturnNDCPoint(System.Windows.Media.Media3D.Point4D ndcPoint) { this.ReturnNDCPoint?.Invoke(this, ndcPoint); }
    }
}
