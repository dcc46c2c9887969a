using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// A direction with length in 2D space
    /// </summary>
    public struct SimVector : IEquatable<SimVector>
    {
        #region Properties

        /// <summary>
        /// The X component
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// The Y component
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The length of the vector
        /// </summary>
        public double Length => Math.Sqrt(LengthSquared);
        /// <summary>
        /// The squared length of the vector
        /// </summary>
        public double LengthSquared => X * X + Y * Y;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimVector struct
        /// </summary>
        /// <param name="x">The X component</param>
        /// <param name="y">The Y component</param>
        public SimVector(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        #region Operators

        /// <summary>
        /// Returns the dot product of two vectors
        /// </summary>
        public static double operator *(SimVector vector1, SimVector vector2)
        {
            return vector1.X * vector2.X + vector1.Y * vector2.Y;
        }
        /// <summary>
        /// Scales a vector
        /// </summary>
        public static SimVector operator *(double scalar, SimVector vector)
        {
            return new SimVector(vector.X * scalar, vector.Y * scalar);
        }
        /// <summary>
        /// Scales a vector
        /// </summary>
        public static SimVector operator *(SimVector vector, double scalar)
        {
            return scalar * vector;
        }
        /// <summary>
        /// Returns the point at the tip of the vector when it starts at the origin
        /// </summary>
        public static explicit operator SimPoint(SimVector vector)
        {
            return new SimPoint(vector.X, vector.Y);
        }

        #endregion

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimVector other)
        {
            return this.X == other.X && this.Y == other.Y;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimVector v && Equals(v);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ this.Y.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Formats the vector as "x,y" (invariant culture)
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return SimMathParser.Format(this.X, this.Y);
        }
    }
}
