// Stand-in for BruTile.Web: HttpTileSource, a tile source served over HTTP. The stand-in holds its name, grid and
// attribution; it fetches no tiles.

namespace BruTile.Web
{
    /// <summary>
    /// A tile source served over HTTP
    /// </summary>
    public class HttpTileSource
    {
        /// <summary>
        /// The tile grid of the source
        /// </summary>
        public ITileSchema Schema { get; }
        /// <summary>
        /// The name of the source
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// The credit the source asks for
        /// </summary>
        public Attribution Attribution { get; }

        /// <summary>
        /// Creates a new tile source
        /// </summary>
        /// <param name="schema">The tile grid of the source</param>
        /// <param name="name">The name of the source</param>
        /// <param name="attribution">The credit the source asks for</param>
        public HttpTileSource(ITileSchema schema, string name, Attribution attribution)
        {
            this.Schema = schema;
            this.Name = name;
            this.Attribution = attribution;
        }
    }
}
