using HelixToolkit.Wpf.SharpDX;

namespace SIMULTAN.UI.Controls.Viewport
{
    /// <summary>
    /// The 3D viewport of the views: a <see cref="Viewport3DX"/> that a <see cref="ViewCube"/> in the same panel turns
    /// </summary>
    public class Viewport3DXExt : Viewport3DX
    {
    }
}
