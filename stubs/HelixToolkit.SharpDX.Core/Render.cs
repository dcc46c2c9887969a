// Stand-in for HelixToolkit.SharpDX.Core: the render host interfaces and proxies (IRenderHost,
// IDX11RenderBufferProxy, ShaderResourceViewProxy, DeviceContextProxy). They describe what a render host offers;
// the stand-in has no render host and creates no Direct3D objects.
using SharpDX.Direct3D11;

namespace HelixToolkit.SharpDX.Core.Render
{
    /// <summary>
    /// A host that draws a scene
    /// </summary>
    public interface IRenderHost
    {
        /// <summary>
        /// The buffers the host draws into
        /// </summary>
        IDX11RenderBufferProxy RenderBuffer { get; }
    }

    /// <summary>
    /// The color and depth buffers of a render host
    /// </summary>
    public interface IDX11RenderBufferProxy
    {
        /// <summary>
        /// The depth stencil buffer
        /// </summary>
        ShaderResourceViewProxy DepthStencilBuffer { get; }
    }

    /// <summary>
    /// A Direct3D resource together with its views
    /// </summary>
    public class ShaderResourceViewProxy
    {
        /// <summary>
        /// The Direct3D resource
        /// </summary>
        public Resource Resource { get; }
    }

    /// <summary>
    /// Wraps the Direct3D device context a render core draws with
    /// </summary>
    public class DeviceContextProxy
    {
    }
}
