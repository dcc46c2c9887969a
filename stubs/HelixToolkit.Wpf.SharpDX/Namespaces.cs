// Stand-in for HelixToolkit.Wpf.SharpDX: the namespaces HelixToolkit.Wpf.SharpDX.Model.Scene and
// HelixToolkit.Wpf.SharpDX.Extensions, which the project names in using directives but calls nothing of. A namespace
// only exists in an assembly through a type, so each holds one internal class.

namespace HelixToolkit.Wpf.SharpDX.Model.Scene
{
    /// <summary>
    /// Keeps the namespace present
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}

namespace HelixToolkit.Wpf.SharpDX.Extensions
{
    /// <summary>
    /// Keeps the namespace present
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
