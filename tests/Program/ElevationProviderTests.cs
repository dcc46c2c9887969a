/*
 * Points the provider's static address format at a local elevation server that serves a small grid
 * file, then restores the default address. Heights inside the grid come back as numbers, while
 * points outside it and an unreachable service both raise ElevationNotFoundException.
 */
using ComponentBuilder.ViewNEW.Services;
using SIMULTAN.Utils.ElevationProvider;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace SIMULTAN.Tests.Program
{
    /// <summary>
    /// The program's elevation provider against the elevation-server stand-in on a free loopback port
    /// </summary>
    public class ElevationProviderTests
    {
        [Fact]
        public void GeolandProviderGivesTheGridHeightAndRefusesPointsOutside()
        {
            // The grid covers longitude 14 to 15 and latitude 48 to 49 in cells of 0.5, holding
            // 300, 310 and 200, 210.
            var grid = Path.GetTempFileName();
            File.WriteAllText(grid, "ncols 2\nnrows 2\nxllcorner 14\nyllcorner 48\ncellsize 0.5\n300 310\n200 210\n");
            // Binding to port 0 lets the system choose a free port, which is read and released for
            // the server to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var server = new ElevationServer.ElevationServer(port, grid);
            server.Start();
            var defaultAddress = GeolandElevationProvider.API_URL_FORMAT;
            try
            {
                GeolandElevationProvider.API_URL_FORMAT = "http://127.0.0.1:" + port +
                    "/voibos/voibos?name=hoehenservice&Koordinate={0:0.0000000},{1:0.0000000}&CRS=4326";
                var provider = new GeolandElevationProvider();

                // The expected 255 is the mean of the four grid values at the centre of the grid;
                // longitude 16 lies outside it.
                Assert.Equal(255.0, provider.GetElevationAtPoint(14.5, 48.5), 6);
                Assert.Throws<ElevationNotFoundException>(() => provider.GetElevationAtPoint(16.0, 48.5));

                // A service that cannot be reached is reported as no elevation found as well
                var closed = new TcpListener(IPAddress.Loopback, 0);
                closed.Start();
                GeolandElevationProvider.API_URL_FORMAT = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/{0}{1}";
                closed.Stop();
                Assert.Throws<ElevationNotFoundException>(() => provider.GetElevationAtPoint(14.5, 48.5));
            }
            finally
            {
                // The address format is static, so restoring it keeps later tests on the default
                // service.
                GeolandElevationProvider.API_URL_FORMAT = defaultAddress;
                server.Stop();
                File.Delete(grid);
            }
        }
    }
}
