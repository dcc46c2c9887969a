using System;
using System.ComponentModel;
using System.Windows.Input;

namespace SIMULTAN.UI.Communication
{
    /// <summary>
    /// A choice offered with a message (for example "Add" or "Remove"). Only one action of a message can be chosen
    /// </summary>
    public class CommunicationAction : INotifyPropertyChanged
    {
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The text of the choice
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// True for the choice that is suggested to the user
        /// </summary>
        public bool IsDefault { get; }

        /// <summary>
        /// True after the user chose this action
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            internal set
            {
                this.isSelected = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
        private bool isSelected = false;

        /// <summary>
        /// Chooses the action: runs it and marks it as selected. Can only be executed while no action of the message was chosen
        /// </summary>
        public ICommand Command { get; }

        /// <summary>
        /// The message the action belongs to
        /// </summary>
        internal CommunicationMessage Message { get; set; }

        /// <summary>
        /// Creates a new action
        /// </summary>
        /// <param name="text">The text of the choice</param>
        /// <param name="action">What happens when the user chooses it</param>
        /// <param name="isDefault">True for the choice that is suggested to the user</param>
        public CommunicationAction(string text, Action action, bool isDefault)
        {
            this.Text = text;
            this.IsDefault = isDefault;
            this.Command = new LCommand(
                x =>
                {
                    this.IsSelected = true;
                    action();
                },
                x => this.Message == null || !this.Message.IsAnswered);
        }
    }
}
