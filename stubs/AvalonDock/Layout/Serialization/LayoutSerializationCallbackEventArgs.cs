// Stands in for AvalonDock.Layout.Serialization.LayoutSerializationCallbackEventArgs of the AvalonDock package.
using System.ComponentModel;

namespace AvalonDock.Layout.Serialization
{
    /// <summary>
    /// Asks for the content of a document or anchorable read from a saved layout. Setting Cancel,
    /// or leaving Content null, drops it from the layout.
    /// </summary>
    public class LayoutSerializationCallbackEventArgs : CancelEventArgs
    {
        /// <summary>
        /// The document or anchorable read from the file; its <see cref="LayoutContent.ContentId"/> names it.
        /// </summary>
        public LayoutContent Model { get; private set; }

        /// <summary>
        /// The content to show. At first the content that had the same id in the layout shown before.
        /// </summary>
        public object Content { get; set; }

        /// <summary>
        /// Creates new arguments.
        /// </summary>
        /// <param name="model">The document or anchorable read from the file</param>
        /// <param name="previousContent">The content that had the same id before, or null</param>
        public LayoutSerializationCallbackEventArgs(LayoutContent model, object previousContent)
        {
            this.Model = model;
            this.Content = previousContent;
        }
    }
}
