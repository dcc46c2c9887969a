// Stands in for AvalonDock.Controls.LayoutDocumentFloatingWindowControl of the AvalonDock package.
namespace AvalonDock.Controls
{
    /// <summary>
    /// A floating window holding documents.
    /// </summary>
    public class LayoutDocumentFloatingWindowControl : LayoutFloatingWindowControl
    {
        /// <summary>
        /// The item of the document when the window holds only one.
        /// </summary>
        public LayoutItem SingleContentLayoutItem { get; private set; }
    }
}
