using SIMULTAN.UI.Controls;
using System.Collections.Generic;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Handler of <see cref="IAnchorablesService.ActiveDocumentChanged"/>
    /// </summary>
    /// <param name="sender">The window</param>
    /// <param name="document">The document that became active</param>
    public delegate void ActiveDocumentChangedEventHandler(object sender, BaseDockWidgetVM document);

    /// <summary>
    /// Gives access to the docked widgets of the main window
    /// </summary>
    public interface IAnchorablesService
    {
        /// <summary>
        /// Raised when another document becomes the active one
        /// </summary>
        event ActiveDocumentChangedEventHandler ActiveDocumentChanged;

        /// <summary>
        /// Returns the tool panes (anchorables) of a type
        /// </summary>
        /// <typeparam name="T">The type of the view models of the tool panes</typeparam>
        /// <returns>The tool panes of this type</returns>
        List<T> GetAnchorablesByType<T>() where T : BaseDockWidgetVM;
    }
}
