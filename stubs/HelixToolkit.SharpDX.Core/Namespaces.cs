// Stand-in for HelixToolkit.SharpDX.Core: the namespaces HelixToolkit.SharpDX.Core.Model and
// HelixToolkit.SharpDX.Core.Helper, which the project names in using directives but calls nothing of. A namespace
// only exists in an assembly through a type, so each holds one internal class.

namespace HelixToolkit.SharpDX.Core.Model
{
    /// <summary>
    /// Keeps the namespace present
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}

namespace HelixToolkit.SharpDX.Core.Helper
{
    /// <summary>
    /// Keeps the namespace present
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
