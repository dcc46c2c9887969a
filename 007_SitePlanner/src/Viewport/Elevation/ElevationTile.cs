namespace SitePlanner.Viewport.Elevation
{
    /// <summary>
    /// The heights of one map tile as a grid of <see cref="Width"/> x <see cref="Height"/> values, stored row by row
    /// </summary>
    public class ElevationTile
    {
        /// <summary>
        /// The number of values per row
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// The number of rows
        /// </summary>
        public int Height { get; }

        /// <summary>
        /// The heights, row by row: the value of column x in row y is at x + y * <see cref="Width"/>
        /// </summary>
        public float[] Data { get; }

        /// <summary>
        /// The smallest height of the tile (including its border to the neighbouring tiles)
        /// </summary>
        public float MinHeight { get; set; }

        /// <summary>
        /// The largest height of the tile (including its border to the neighbouring tiles)
        /// </summary>
        public float MaxHeight { get; set; }

        /// <summary>
        /// Initializes a new instance of the ElevationTile class
        /// </summary>
        /// <param name="width">The number of values per row</param>
        /// <param name="height">The number of rows</param>
        /// <param name="data">The heights, row by row (width * height values)</param>
        public ElevationTile(int width, int height, float[] data)
        {
            this.Width = width;
            this.Height = height;
            this.Data = data;
        }
    }
}
