using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.UI.Communication
{
    /// <summary>
    /// A message shown to the user by the <see cref="CommunicationProvider"/>
    /// </summary>
    public class CommunicationMessage
    {
        /// <summary>
        /// The text of the message
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// The kind of the message
        /// </summary>
        public MessageType Type { get; }

        /// <summary>
        /// The choices offered with the message. Empty when there are none
        /// </summary>
        public List<CommunicationAction> Actions { get; }

        /// <summary>
        /// How long the message stays visible: after it was shown, or, when it offers choices, after one was chosen
        /// </summary>
        public TimeSpan? VisibilityDuration { get; }

        /// <summary>
        /// True when one of the actions was chosen
        /// </summary>
        internal bool IsAnswered => this.Actions.Any(x => x.IsSelected);

        /// <summary>
        /// Creates a new message
        /// </summary>
        /// <param name="text">The text of the message</param>
        /// <param name="type">The kind of the message</param>
        /// <param name="actions">The choices offered with the message, or null</param>
        public CommunicationMessage(string text, MessageType type, IEnumerable<CommunicationAction> actions)
        {
            this.Text = text;
            this.Type = type;
            this.Actions = actions == null ? new List<CommunicationAction>() : actions.ToList();
            this.Actions.ForEach(x => x.Message = this);

            switch (type)
            {
                case MessageType.Error:
                    this.VisibilityDuration = TimeSpan.FromSeconds(8);
                    break;
                case MessageType.Warn:
                    this.VisibilityDuration = TimeSpan.FromSeconds(5);
                    break;
                default:
                    this.VisibilityDuration = TimeSpan.FromSeconds(3);
                    break;
            }
        }
    }
}
