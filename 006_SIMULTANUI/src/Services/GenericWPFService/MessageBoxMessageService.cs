using SIMULTAN.UI.Controls.Windows;
using System.Windows;

namespace SIMULTAN.UI.Services.GenericWPFService
{
    /// <summary>
    /// Shows messages in message boxes (<see cref="DTMessageBox"/>) over a window
    /// </summary>
    public class MessageBoxMessageService : IMessageService
    {
        private Window owner;

        /// <summary>
        /// Creates a new service
        /// </summary>
        /// <param name="owner">The window the messages are shown over, when a call names no other window</param>
        public MessageBoxMessageService(Window owner)
        {
            this.owner = owner;
        }

        /// <inheritdoc />
        public void ShowMessage(string message, string caption, MessageType icon = MessageType.Info, Window owner = null)
        {
            DTMessageBox.Show(owner ?? this.owner, message, caption, MessageBoxButton.OK, ToImage(icon), MessageBoxResult.OK, false);
        }

        /// <inheritdoc />
        public MessageBoxResult ShowMessage(string message, MessageBoxButton buttons, MessageBoxResult defaultResult, string caption,
            MessageType icon = MessageType.Info, Window owner = null)
        {
            return DTMessageBox.Show(owner ?? this.owner, message, caption, buttons, ToImage(icon), defaultResult, false);
        }

        private static MessageBoxImage ToImage(MessageType type)
        {
            switch (type)
            {
                case MessageType.Warning:
                    return MessageBoxImage.Warning;
                case MessageType.Error:
                    return MessageBoxImage.Error;
                case MessageType.Question:
                    return MessageBoxImage.Question;
                default:
                    return MessageBoxImage.Information;
            }
        }
    }
}
