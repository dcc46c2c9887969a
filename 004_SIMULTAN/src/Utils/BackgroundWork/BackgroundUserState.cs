namespace SIMULTAN.Utils.BackgroundWork
{
    /// <summary>
    /// The user state a background worker passes with its progress reports: the text shown to the user
    /// </summary>
    public class BackgroundUserState
    {
        /// <summary>
        /// The text describing the current step
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Initializes a new instance of the BackgroundUserState class
        /// </summary>
        /// <param name="text">The text describing the current step</param>
        public BackgroundUserState(string text)
        {
            this.Text = text;
        }
    }
}
