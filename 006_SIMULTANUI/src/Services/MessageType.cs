namespace SIMULTAN.UI.Services
{
    /// <summary>
    /// The kind of a message shown by the <see cref="IMessageService"/>. Decides the icon of the message
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// An information
        /// </summary>
        Info,
        /// <summary>
        /// An information (the same icon as <see cref="Info"/>)
        /// </summary>
        Information,
        /// <summary>
        /// A warning
        /// </summary>
        Warning,
        /// <summary>
        /// An error
        /// </summary>
        Error,
        /// <summary>
        /// A question to the user
        /// </summary>
        Question,
    }
}
