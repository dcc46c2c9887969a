using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace SIMULTAN.UI.Communication
{
    /// <summary>
    /// Collects the short messages an application shows to the user in its message area (for example results of
    /// geometry operations), in the order they were shown
    /// </summary>
    public class CommunicationProvider
    {
        /// <summary>
        /// The provider of the application
        /// </summary>
        public static CommunicationProvider Instance { get; } = new CommunicationProvider();

        private CommunicationProvider()
        {
        }

        /// <summary>
        /// The messages shown so far, the newest last
        /// </summary>
        public ObservableCollection<CommunicationMessage> Messages { get; } = new ObservableCollection<CommunicationMessage>();

        /// <summary>
        /// Shows a message. The message is added on the application's UI thread, also when a background worker shows it
        /// </summary>
        /// <param name="message">The text of the message</param>
        /// <param name="type">The kind of the message</param>
        /// <param name="actions">Choices offered with the message, or null</param>
        public void ShowMessage(string message, MessageType type, List<CommunicationAction> actions = null)
        {
            Application.Current.Dispatcher.Invoke(() => this.Messages.Add(new CommunicationMessage(message, type, actions)));
        }
    }
}
