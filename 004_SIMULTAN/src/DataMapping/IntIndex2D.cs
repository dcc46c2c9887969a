namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A two-dimensional integer index (X = column, Y = row) as the property editors show it
    /// </summary>
    public struct IntIndex2D
    {
        /// <summary>
        /// The X component (the column)
        /// </summary>
        public int X { get; }
        /// <summary>
        /// The Y component (the row)
        /// </summary>
        public int Y { get; }

        /// <summary>
        /// Initializes a new instance of the IntIndex2D struct
        /// </summary>
        /// <param name="x">The X component</param>
        /// <param name="y">The Y component</param>
        public IntIndex2D(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
