using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// An axis aligned rectangle in 2D space
    /// </summary>
    public struct SimRect : IEquatable<SimRect>
    {
        #region Properties

        /// <summary>
        /// The X coordinate of the left side
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// The Y coordinate of the top side (the side with the smaller Y)
        /// </summary>
        public double Y { get; set; }
        /// <summary>
        /// The width
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// The height
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// The smallest X coordinate
        /// </summary>
        public double Left => X;
        /// <summary>
        /// The largest X coordinate
        /// </summary>
        public double Right => X + Width;
        /// <summary>
        /// The smallest Y coordinate
        /// </summary>
        public double Top => Y;
        /// <summary>
        /// The largest Y coordinate
        /// </summary>
        public double Bottom => Y + Height;

        /// <summary>
        /// The corner with the smallest coordinates
        /// </summary>
        public SimPoint TopLeft => new SimPoint(Left, Top);
        /// <summary>
        /// The corner with the largest coordinates
        /// </summary>
        public SimPoint BottomRight => new SimPoint(Right, Bottom);
        /// <summary>
        /// The size of the rectangle
        /// </summary>
        public SimSize Size => new SimSize(Width, Height);

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimRect struct
        /// </summary>
        /// <param name="x">The X coordinate of the left side</param>
        /// <param name="y">The Y coordinate of the top side</param>
        /// <param name="width">The width (must not be negative)</param>
        /// <param name="height">The height (must not be negative)</param>
        public SimRect(double x, double y, double width, double height)
        {
            if (width < 0 || height < 0)
                throw new ArgumentException("Width and height must not be negative");

            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Initializes a new instance of the SimRect struct spanning two points (in any order)
        /// </summary>
        /// <param name="point1">The first corner</param>
        /// <param name="point2">The opposite corner</param>
        public SimRect(SimPoint point1, SimPoint point2)
        {
            this.X = Math.Min(point1.X, point2.X);
            this.Y = Math.Min(point1.Y, point2.Y);
            this.Width = Math.Abs(point2.X - point1.X);
            this.Height = Math.Abs(point2.Y - point1.Y);
        }

        /// <summary>
        /// Initializes a new instance of the SimRect struct from a corner and a size
        /// </summary>
        /// <param name="location">The corner with the smallest coordinates</param>
        /// <param name="size">The size</param>
        public SimRect(SimPoint location, SimSize size) : this(location.X, location.Y, size.Width, size.Height) { }

        #endregion

        /// <summary>
        /// Returns True when the point lies inside the rectangle or on its border
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>True when the point is inside</returns>
        public bool Contains(SimPoint point)
        {
            return point.X >= Left && point.X <= Right && point.Y >= Top && point.Y <= Bottom;
        }

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimRect other)
        {
            return this.X == other.X && this.Y == other.Y && this.Width == other.Width && this.Height == other.Height;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimRect r && Equals(r);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ this.Y.GetHashCode() ^ this.Width.GetHashCode() ^ this.Height.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Formats the rectangle as "x,y,width,height" (invariant culture)
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return SimMathParser.Format(this.X, this.Y, this.Width, this.Height);
        }
    }
}
