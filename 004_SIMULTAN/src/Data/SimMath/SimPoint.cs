using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// A point in 2D space
    /// </summary>
    public struct SimPoint : IEquatable<SimPoint>
    {
        #region Properties

        /// <summary>
        /// The X coordinate
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// The Y coordinate
        /// </summary>
        public double Y { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimPoint struct
        /// </summary>
        /// <param name="x">The X coordinate</param>
        /// <param name="y">The Y coordinate</param>
        public SimPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        #region Operators

        /// <summary>
        /// Returns the vector from point2 to point1
        /// </summary>
        public static SimVector operator -(SimPoint point1, SimPoint point2)
        {
            return new SimVector(point1.X - point2.X, point1.Y - point2.Y);
        }
        /// <summary>
        /// Moves a point by a vector
        /// </summary>
        public static SimPoint operator +(SimPoint point, SimVector vector)
        {
            return new SimPoint(point.X + vector.X, point.Y + vector.Y);
        }

        #endregion

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimPoint other)
        {
            return this.X == other.X && this.Y == other.Y;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimPoint p && Equals(p);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ this.Y.GetHashCode();
        }
        /// <summary>
        /// Returns True when both coordinates are equal
        /// </summary>
        public static bool operator ==(SimPoint lhs, SimPoint rhs)
        {
            return lhs.Equals(rhs);
        }
        /// <summary>
        /// Returns True when one of the coordinates differs
        /// </summary>
        public static bool operator !=(SimPoint lhs, SimPoint rhs)
        {
            return !lhs.Equals(rhs);
        }

        #endregion

        #region Parse/Format

        /// <summary>
        /// Parses a point from the form "x,y" (invariant culture)
        /// </summary>
        /// <param name="source">The text</param>
        /// <returns>The point</returns>
        public static SimPoint Parse(string source)
        {
            var v = SimMathParser.Parse(source, 2);
            return new SimPoint(v[0], v[1]);
        }

        /// <summary>
        /// Formats the point as "x,y" (invariant culture)
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return SimMathParser.Format(this.X, this.Y);
        }

        #endregion
    }
}
