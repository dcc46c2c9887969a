using SIMULTAN.UI.Controls;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Opens editor widgets as documents of the main window. Each editor is opened under a key (usually the edited
    /// object), so that the same object is not opened twice
    /// </summary>
    public interface IEditorWidgetService
    {
        /// <summary>
        /// Returns the open editor with a key
        /// </summary>
        /// <param name="key">The key the editor was opened with</param>
        /// <returns>The editor, or null when no editor with this key is open</returns>
        BaseDockWidgetVM Find(object key);

        /// <summary>
        /// Opens an editor as document and focuses it
        /// </summary>
        /// <param name="key">The key of the editor. No open editor may have the same key</param>
        /// <param name="widget">The editor</param>
        void Open(object key, BaseDockWidgetVM widget);
    }
}
