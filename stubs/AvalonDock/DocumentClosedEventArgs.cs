// Stands in for AvalonDock.DocumentClosedEventArgs of the AvalonDock package.
using AvalonDock.Layout;
using System;

namespace AvalonDock
{
    /// <summary>
    /// Arguments of <see cref="DockingManager.DocumentClosed"/>.
    /// </summary>
    public class DocumentClosedEventArgs : EventArgs
    {
        /// <summary>
        /// The closed document, no longer in the layout.
        /// </summary>
        public LayoutDocument Document { get; private set; }

        /// <summary>
        /// Creates new arguments for a closed document.
        /// </summary>
        /// <param name="document">The document</param>
        public DocumentClosedEventArgs(LayoutDocument document)
        {
            this.Document = document;
        }
    }
}
