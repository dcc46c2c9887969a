namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// An axis aligned box in 3D space
    /// </summary>
    public struct SimRect3D
    {
        #region Properties

        /// <summary>
        /// The smallest X coordinate
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// The smallest Y coordinate
        /// </summary>
        public double Y { get; set; }
        /// <summary>
        /// The smallest Z coordinate
        /// </summary>
        public double Z { get; set; }
        /// <summary>
        /// The extent along the X axis
        /// </summary>
        public double SizeX { get; set; }
        /// <summary>
        /// The extent along the Y axis
        /// </summary>
        public double SizeY { get; set; }
        /// <summary>
        /// The extent along the Z axis
        /// </summary>
        public double SizeZ { get; set; }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimRect3D struct
        /// </summary>
        /// <param name="x">The smallest X coordinate</param>
        /// <param name="y">The smallest Y coordinate</param>
        /// <param name="z">The smallest Z coordinate</param>
        /// <param name="sizeX">The extent along the X axis</param>
        /// <param name="sizeY">The extent along the Y axis</param>
        /// <param name="sizeZ">The extent along the Z axis</param>
        public SimRect3D(double x, double y, double z, double sizeX, double sizeY, double sizeZ)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.SizeX = sizeX;
            this.SizeY = sizeY;
            this.SizeZ = sizeZ;
        }

        #endregion
    }
}
