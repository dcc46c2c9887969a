// Stands in for AvalonDock.DocumentClosingEventArgs of the AvalonDock package.
using AvalonDock.Layout;
using System.ComponentModel;

namespace AvalonDock
{
    /// <summary>
    /// Arguments of <see cref="DockingManager.DocumentClosing"/>: setting Cancel keeps the document open.
    /// </summary>
    public class DocumentClosingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The document about to close.
        /// </summary>
        public LayoutDocument Document { get; private set; }

        /// <summary>
        /// Creates new arguments for a document about to close.
        /// </summary>
        /// <param name="document">The document</param>
        public DocumentClosingEventArgs(LayoutDocument document)
        {
            this.Document = document;
        }
    }
}
