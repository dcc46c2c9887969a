using System.Windows;

namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// Shows messages to the user
    /// </summary>
    public interface IMessageService
    {
        /// <summary>
        /// Shows a message with an OK button
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="caption">The caption of the message</param>
        /// <param name="icon">The kind of the message</param>
        /// <param name="owner">The window the message belongs to. When null, the service's own window is used</param>
        void ShowMessage(string message, string caption, MessageType icon = MessageType.Info, Window owner = null);

        /// <summary>
        /// Shows a message with a choice of buttons and returns the button the user pressed
        /// </summary>
        /// <param name="message">The message</param>
        /// <param name="buttons">The buttons</param>
        /// <param name="defaultResult">The result when the message is closed without pressing a button</param>
        /// <param name="caption">The caption of the message</param>
        /// <param name="icon">The kind of the message</param>
        /// <param name="owner">The window the message belongs to. When null, the service's own window is used</param>
        /// <returns>The pressed button</returns>
        MessageBoxResult ShowMessage(string message, MessageBoxButton buttons, MessageBoxResult defaultResult, string caption,
            MessageType icon = MessageType.Info, Window owner = null);
    }
}
