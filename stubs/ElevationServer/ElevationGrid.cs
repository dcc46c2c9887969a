// Stand-in part of the elevation web service (see ElevationServer.cs): the height grid it answers from.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ElevationServer
{
    /// <summary>
    /// A grid of heights read from an ESRI ASCII grid file, in longitude and latitude (WGS1984):
    /// <code>
    /// ncols 3
    /// nrows 2
    /// xllcorner 14.0        (longitude of the lower left corner of the grid)
    /// yllcorner 48.0        (latitude of the lower left corner)
    /// cellsize 0.5          (size of a cell in degrees)
    /// NODATA_value -9999    (optional: cells without a height)
    /// 300 310 320           (the heights, northernmost row first)
    /// 200 210 220
    /// </code>
    /// Each height belongs to the centre of its cell. Between the centres the height is interpolated bilinearly,
    /// towards the edge of the grid the nearest centres are used
    /// </summary>
    public class ElevationGrid
    {
        private readonly int columns;
        private readonly int rows;
        private readonly double left;
        private readonly double bottom;
        private readonly double cellSize;
        private readonly double? noData;
        private readonly double[,] heights;

        /// <summary>
        /// Reads a grid from an ESRI ASCII grid file
        /// </summary>
        /// <param name="file">The grid file</param>
        /// <exception cref="FormatException">Thrown when the file is no valid grid</exception>
        public ElevationGrid(string file)
        {
            var tokens = File.ReadAllText(file).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int position = 0;
            string Header(string name)
            {
                if (position + 1 >= tokens.Length || !string.Equals(tokens[position], name, StringComparison.OrdinalIgnoreCase))
                    throw new FormatException(string.Format("The grid file lacks the header {0}", name));
                position += 2;
                return tokens[position - 1];
            }

            this.columns = int.Parse(Header("ncols"), CultureInfo.InvariantCulture);
            this.rows = int.Parse(Header("nrows"), CultureInfo.InvariantCulture);
            this.left = double.Parse(Header("xllcorner"), CultureInfo.InvariantCulture);
            this.bottom = double.Parse(Header("yllcorner"), CultureInfo.InvariantCulture);
            this.cellSize = double.Parse(Header("cellsize"), CultureInfo.InvariantCulture);
            if (position < tokens.Length && string.Equals(tokens[position], "NODATA_value", StringComparison.OrdinalIgnoreCase))
                this.noData = double.Parse(Header("NODATA_value"), CultureInfo.InvariantCulture);

            var values = tokens.Skip(position).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            if (this.columns < 1 || this.rows < 1 || this.cellSize <= 0 || values.Length != this.columns * this.rows)
                throw new FormatException("The size of the grid does not match its heights");

            this.heights = new double[this.rows, this.columns];
            for (int row = 0; row < this.rows; row++)
                for (int column = 0; column < this.columns; column++)
                    this.heights[row, column] = values[row * this.columns + column];
        }

        /// <summary>
        /// Returns the height at a point
        /// </summary>
        /// <param name="longitude">The longitude</param>
        /// <param name="latitude">The latitude</param>
        /// <returns>The height, null when the point lies outside the grid or next to a cell without a height</returns>
        public double? GetHeight(double longitude, double latitude)
        {
            // Position in cells, measured from the centre of the north-western cell
            double x = (longitude - this.left) / this.cellSize - 0.5;
            double y = (this.bottom + this.rows * this.cellSize - latitude) / this.cellSize - 0.5;
            if (x < -0.5 || x > this.columns - 0.5 || y < -0.5 || y > this.rows - 0.5)
                return null;

            x = Math.Min(Math.Max(x, 0), this.columns - 1);
            y = Math.Min(Math.Max(y, 0), this.rows - 1);
            int column = Math.Max(0, Math.Min((int)x, this.columns - 2));
            int row = Math.Max(0, Math.Min((int)y, this.rows - 2));
            int nextColumn = Math.Min(column + 1, this.columns - 1);
            int nextRow = Math.Min(row + 1, this.rows - 1);
            double tx = x - column;
            double ty = y - row;

            double[] corners = { this.heights[row, column], this.heights[row, nextColumn], this.heights[nextRow, column], this.heights[nextRow, nextColumn] };
            double[] weights = { (1 - tx) * (1 - ty), tx * (1 - ty), (1 - tx) * ty, tx * ty };
            // A cell without a height only matters where it has a share in the point
            if (this.noData != null && Enumerable.Range(0, 4).Any(i => weights[i] > 0 && corners[i] == this.noData.Value))
                return null;

            return Enumerable.Range(0, 4).Where(i => weights[i] > 0).Sum(i => corners[i] * weights[i]);
        }
    }
}
