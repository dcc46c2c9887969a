/*
 * Checks that TileUtils reprojects the corners of a tile extent from Web Mercator meters to WGS84
 * degrees and back again.
 */
using BruTile;
using BruTile.Predefined;
using SIMULTAN.Data.SimMath;
using SitePlanner.Viewport.DynamicTiles;
using System.Collections.Generic;
using Xunit;

namespace SIMULTAN.Tests.SitePlanner
{
    public class TileUtilsTests
    {
        [Fact]
        public void TileExtentReprojectsToItsQuarterOfTheWorldAndBack()
        {
            // Tile (col 1, row 0) of zoom level 1 is the north-east quarter of the Web Mercator world
            var extent = TileUtils.ExtentFromIndex(new TileIndex(1, 0, 1), new GlobalSphericalMercator(0, 18));
            // The height 7 is there to check that Z passes through the conversion unchanged.
            var corners = new List<SimPoint3D>() { new SimPoint3D(extent.MinX, extent.MinY, 7), new SimPoint3D(extent.MaxX, extent.MaxY, 7) };

            var wgs = TileUtils.MERCtoWGS(corners);

            Assert.Equal(0.0, wgs[0].X, 6);
            Assert.Equal(0.0, wgs[0].Y, 6);
            Assert.Equal(180.0, wgs[1].X, 6);
            // 85.0511288 degrees is the latitude of the top edge of the square Web Mercator world.
            Assert.Equal(85.0511288, wgs[1].Y, 6);
            Assert.Equal(7.0, wgs[1].Z);

            var back = TileUtils.WGStoMERC(wgs);
            // The round trip back to meters is compared to three decimal places.
            Assert.Equal(extent.MaxX, back[1].X, 3);
            Assert.Equal(extent.MaxY, back[1].Y, 3);
        }
    }
}
