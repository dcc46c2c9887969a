using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// A point in 3D space
    /// </summary>
    public struct SimPoint3D : IEquatable<SimPoint3D>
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
        /// <summary>
        /// The Z coordinate
        /// </summary>
        public double Z { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimPoint3D struct
        /// </summary>
        /// <param name="x">The X coordinate</param>
        /// <param name="y">The Y coordinate</param>
        /// <param name="z">The Z coordinate</param>
        public SimPoint3D(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// Moves the point by the given offsets
        /// </summary>
        /// <param name="offsetX">Offset along the X axis</param>
        /// <param name="offsetY">Offset along the Y axis</param>
        /// <param name="offsetZ">Offset along the Z axis</param>
        public void Offset(double offsetX, double offsetY, double offsetZ)
        {
            this.X += offsetX;
            this.Y += offsetY;
            this.Z += offsetZ;
        }

        #region Operators

        /// <summary>
        /// Moves a point by a vector
        /// </summary>
        public static SimPoint3D operator +(SimPoint3D point, SimVector3D vector)
        {
            return new SimPoint3D(point.X + vector.X, point.Y + vector.Y, point.Z + vector.Z);
        }
        /// <summary>
        /// Moves a point by the negated vector
        /// </summary>
        public static SimPoint3D operator -(SimPoint3D point, SimVector3D vector)
        {
            return new SimPoint3D(point.X - vector.X, point.Y - vector.Y, point.Z - vector.Z);
        }
        /// <summary>
        /// Returns the vector from point2 to point1
        /// </summary>
        public static SimVector3D operator -(SimPoint3D point1, SimPoint3D point2)
        {
            return new SimVector3D(point1.X - point2.X, point1.Y - point2.Y, point1.Z - point2.Z);
        }
        /// <summary>
        /// Transforms a point by a matrix
        /// </summary>
        public static SimPoint3D operator *(SimPoint3D point, SimMatrix3D matrix)
        {
            return matrix.Transform(point);
        }
        /// <summary>
        /// Returns the vector from the origin to the point
        /// </summary>
        public static explicit operator SimVector3D(SimPoint3D point)
        {
            return new SimVector3D(point.X, point.Y, point.Z);
        }

        #endregion

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimPoint3D other)
        {
            return this.X == other.X && this.Y == other.Y && this.Z == other.Z;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimPoint3D p && Equals(p);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ this.Y.GetHashCode() ^ this.Z.GetHashCode();
        }
        /// <summary>
        /// Returns True when all coordinates are equal
        /// </summary>
        public static bool operator ==(SimPoint3D lhs, SimPoint3D rhs)
        {
            return lhs.Equals(rhs);
        }
        /// <summary>
        /// Returns True when one of the coordinates differs
        /// </summary>
        public static bool operator !=(SimPoint3D lhs, SimPoint3D rhs)
        {
            return !lhs.Equals(rhs);
        }

        #endregion

        #region Parse/Format

        /// <summary>
        /// Parses a point from the form "x,y,z" (invariant culture)
        /// </summary>
        /// <param name="source">The text</param>
        /// <returns>The point</returns>
        public static SimPoint3D Parse(string source)
        {
            var v = SimMathParser.Parse(source, 3);
            return new SimPoint3D(v[0], v[1], v[2]);
        }

        /// <summary>
        /// Formats the point as "x,y,z" (invariant culture)
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return SimMathParser.Format(this.X, this.Y, this.Z);
        }

        #endregion
    }
}
