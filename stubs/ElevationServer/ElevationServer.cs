// Stand-in for the elevation web service ("hoehenservice") that GeolandElevationProvider in
// 001_ComponentBuilderViewNEW/src/Services/ElevationProviderService.cs asks. It answers the provider's query from a
// height grid file (see ElevationGrid.cs) and listens on 127.0.0.1 only.
//
// Start:  ElevationServer.exe <port> <grid file>      (serves http://127.0.0.1:<port>/, Ctrl+C stops it)
//
// Query:  GET /voibos/voibos?name=hoehenservice&Koordinate=<longitude>,<latitude>&CRS=4326
// Answer: {"abfragestatus":"erfolgreich","hoeheDTM":"<height>"} for a point of the grid,
//         {"abfragestatus":"fehlgeschlagen"} for a point outside it. Other paths or parameters give 404 / 400.
// The provider's address setting then is
//         http://127.0.0.1:<port>/voibos/voibos?name=hoehenservice&Koordinate={0:0.0000000},{1:0.0000000}&CRS=4326
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ElevationServer
{
    /// <summary>
    /// A small HTTP server that answers the elevation query of GeolandElevationProvider from a height grid
    /// </summary>
    public class ElevationServer
    {
        private const string path = "/voibos/voibos";

        private readonly ElevationGrid grid;
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Creates a server for http://127.0.0.1:port/ that answers from the given grid file
        /// </summary>
        public ElevationServer(int port, string gridFile)
        {
            this.grid = new ElevationGrid(gridFile);
            this.listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out var port))
            {
                Console.WriteLine("Usage: ElevationServer.exe <port> <grid file>");
                return;
            }

            var server = new ElevationServer(port, args[1]);
            server.Start();
            Console.WriteLine("Serving {0} on http://127.0.0.1:{1}{2}, Ctrl+C stops", args[1], port, path);

            var stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            stopped.WaitOne();
            server.Stop();
        }

        #region Start and stop

        /// <summary>
        /// Starts listening. Requests are answered on background threads until <see cref="Stop"/> is called
        /// </summary>
        public void Start()
        {
            this.listener.Start();
            Task.Run(() => Listen());
        }

        /// <summary>
        /// Stops listening
        /// </summary>
        public void Stop()
        {
            this.listener.Stop();
            this.listener.Close();
        }

        private void Listen()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                Task.Run(() => Answer(context));
            }
        }

        #endregion

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                if (request.HttpMethod != "GET" || request.Url.AbsolutePath != path)
                {
                    response.StatusCode = 404;
                    return;
                }

                var coordinates = (request.QueryString["Koordinate"] ?? string.Empty).Split(',');
                if (request.QueryString["name"] != "hoehenservice" || request.QueryString["CRS"] != "4326" || coordinates.Length != 2 ||
                    !double.TryParse(coordinates[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude) ||
                    !double.TryParse(coordinates[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude))
                {
                    response.StatusCode = 400;
                    return;
                }

                var height = this.grid.GetHeight(longitude, latitude);
                var answer = height == null
                    ? new JObject { ["abfragestatus"] = "fehlgeschlagen" }
                    : new JObject { ["abfragestatus"] = "erfolgreich", ["hoeheDTM"] = height.Value.ToString("R", CultureInfo.InvariantCulture) };

                var data = Encoding.UTF8.GetBytes(answer.ToString());
                response.ContentType = "application/json";
                response.ContentLength64 = data.Length;
                response.OutputStream.Write(data, 0, data.Length);
            }
            finally
            {
                response.Close();
            }
        }
    }
}
