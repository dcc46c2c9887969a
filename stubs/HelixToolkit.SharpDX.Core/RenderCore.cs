// Stand-in for HelixToolkit.SharpDX.Core.Core: RenderCore and MeshRenderCore, which draw a scene node. The
// stand-in has no Direct3D device and draws nothing.
using HelixToolkit.SharpDX.Core.Render;
using SharpDX.Direct3D11;

namespace HelixToolkit.SharpDX.Core.Core
{
    /// <summary>
    /// Draws one scene node with a render technique
    /// </summary>
    public abstract class RenderCore
    {
        /// <summary>
        /// The Direct3D device. The stand-in creates no device, so this is always null.
        /// </summary>
        public Device1 Device => null;

        /// <summary>
        /// Called when the core is attached to a render technique
        /// </summary>
        /// <param name="technique">The technique</param>
        /// <returns>True when the core can draw with the technique</returns>
        protected virtual bool OnAttach(IRenderTechnique technique)
        {
            return true;
        }

        /// <summary>
        /// Draws the node
        /// </summary>
        /// <param name="context">The render context</param>
        /// <param name="deviceContext">The device context to draw with</param>
        protected abstract void OnRender(RenderContext context, DeviceContextProxy deviceContext);
    }

    /// <summary>
    /// Draws a triangle mesh
    /// </summary>
    public class MeshRenderCore : RenderCore
    {
        /// <summary>
        /// Draws nothing: the stand-in has no device
        /// </summary>
        protected override void OnRender(RenderContext context, DeviceContextProxy deviceContext)
        {
        }
    }
}
