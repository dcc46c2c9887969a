// Stand-in for BruTile: Attribution, the credit a tile source asks for.

namespace BruTile
{
    /// <summary>
    /// The credit a tile source asks for: a text and a link
    /// </summary>
    public class Attribution
    {
        /// <summary>
        /// The text of the credit
        /// </summary>
        public string Text { get; }
        /// <summary>
        /// The link of the credit, empty when there is none
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// Creates a new attribution
        /// </summary>
        /// <param name="text">The text of the credit</param>
        /// <param name="url">The link of the credit</param>
        public Attribution(string text = "", string url = "")
        {
            this.Text = text ?? "";
            this.Url = url ?? "";
        }
    }
}
