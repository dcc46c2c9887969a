namespace SIMULTAN.UI.Communication
{
    /// <summary>
    /// The kind of a message shown by the <see cref="CommunicationProvider"/>. Decides how long it stays visible
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// An information
        /// </summary>
        Information,
        /// <summary>
        /// An operation succeeded
        /// </summary>
        Success,
        /// <summary>
        /// A warning
        /// </summary>
        Warn,
        /// <summary>
        /// A warning (the same as <see cref="Warn"/>)
        /// </summary>
        Warning = Warn,
        /// <summary>
        /// An error
        /// </summary>
        Error,
        /// <summary>
        /// A question the user answers by choosing one of the actions of the message
        /// </summary>
        Query,
    }
}
