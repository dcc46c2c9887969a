using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// A direction with length in 3D space
    /// </summary>
    public struct SimVector3D : IEquatable<SimVector3D>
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
        /// The Z component
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// The length of the vector
        /// </summary>
        public double Length => Math.Sqrt(LengthSquared);
        /// <summary>
        /// The squared length of the vector
        /// </summary>
        public double LengthSquared => X * X + Y * Y + Z * Z;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimVector3D struct
        /// </summary>
        /// <param name="x">The X component</param>
        /// <param name="y">The Y component</param>
        /// <param name="z">The Z component</param>
        public SimVector3D(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        #region Methods

        /// <summary>
        /// Scales the vector to length 1. A zero vector gets NaN components
        /// </summary>
        public void Normalize()
        {
            double length = Length;
            this.X /= length;
            this.Y /= length;
            this.Z /= length;
        }

        /// <summary>
        /// Reverses the direction of the vector
        /// </summary>
        public void Negate()
        {
            this.X = -this.X;
            this.Y = -this.Y;
            this.Z = -this.Z;
        }

        /// <summary>
        /// Returns the cross product (a vector normal to both, right handed)
        /// </summary>
        /// <param name="vector1">The first vector</param>
        /// <param name="vector2">The second vector</param>
        /// <returns>vector1 x vector2</returns>
        public static SimVector3D CrossProduct(SimVector3D vector1, SimVector3D vector2)
        {
            return new SimVector3D(
                vector1.Y * vector2.Z - vector1.Z * vector2.Y,
                vector1.Z * vector2.X - vector1.X * vector2.Z,
                vector1.X * vector2.Y - vector1.Y * vector2.X);
        }

        /// <summary>
        /// Returns the dot product of two vectors
        /// </summary>
        /// <param name="vector1">The first vector</param>
        /// <param name="vector2">The second vector</param>
        /// <returns>The dot product</returns>
        public static double DotProduct(SimVector3D vector1, SimVector3D vector2)
        {
            return vector1.X * vector2.X + vector1.Y * vector2.Y + vector1.Z * vector2.Z;
        }

        /// <summary>
        /// Returns the angle between two vectors in degrees (0 to 180)
        /// </summary>
        /// <param name="vector1">The first vector</param>
        /// <param name="vector2">The second vector</param>
        /// <returns>The angle in degrees</returns>
        public static double AngleBetween(SimVector3D vector1, SimVector3D vector2)
        {
            vector1.Normalize();
            vector2.Normalize();
            double cos = Math.Max(-1.0, Math.Min(1.0, DotProduct(vector1, vector2)));
            return Math.Acos(cos) * 180.0 / Math.PI;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Adds two vectors
        /// </summary>
        public static SimVector3D operator +(SimVector3D vector1, SimVector3D vector2)
        {
            return new SimVector3D(vector1.X + vector2.X, vector1.Y + vector2.Y, vector1.Z + vector2.Z);
        }
        /// <summary>
        /// Moves a point by a vector
        /// </summary>
        public static SimPoint3D operator +(SimVector3D vector, SimPoint3D point)
        {
            return new SimPoint3D(point.X + vector.X, point.Y + vector.Y, point.Z + vector.Z);
        }
        /// <summary>
        /// Subtracts two vectors
        /// </summary>
        public static SimVector3D operator -(SimVector3D vector1, SimVector3D vector2)
        {
            return new SimVector3D(vector1.X - vector2.X, vector1.Y - vector2.Y, vector1.Z - vector2.Z);
        }
        /// <summary>
        /// Subtracts the coordinates of a point from a vector
        /// </summary>
        public static SimPoint3D operator -(SimVector3D vector, SimPoint3D point)
        {
            return new SimPoint3D(vector.X - point.X, vector.Y - point.Y, vector.Z - point.Z);
        }
        /// <summary>
        /// Negates a vector
        /// </summary>
        public static SimVector3D operator -(SimVector3D vector)
        {
            return new SimVector3D(-vector.X, -vector.Y, -vector.Z);
        }
        /// <summary>
        /// Scales a vector
        /// </summary>
        public static SimVector3D operator *(SimVector3D vector, double scalar)
        {
            return new SimVector3D(vector.X * scalar, vector.Y * scalar, vector.Z * scalar);
        }
        /// <summary>
        /// Scales a vector
        /// </summary>
        public static SimVector3D operator *(double scalar, SimVector3D vector)
        {
            return vector * scalar;
        }
        /// <summary>
        /// Divides all components by a scalar
        /// </summary>
        public static SimVector3D operator /(SimVector3D vector, double scalar)
        {
            return new SimVector3D(vector.X / scalar, vector.Y / scalar, vector.Z / scalar);
        }
        /// <summary>
        /// Transforms a vector by a matrix (without translation)
        /// </summary>
        public static SimVector3D operator *(SimVector3D vector, SimMatrix3D matrix)
        {
            return matrix.Transform(vector);
        }
        /// <summary>
        /// Returns the point at the tip of the vector when it starts at the origin
        /// </summary>
        public static explicit operator SimPoint3D(SimVector3D vector)
        {
            return new SimPoint3D(vector.X, vector.Y, vector.Z);
        }

        #endregion

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimVector3D other)
        {
            return this.X == other.X && this.Y == other.Y && this.Z == other.Z;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimVector3D v && Equals(v);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.X.GetHashCode() ^ this.Y.GetHashCode() ^ this.Z.GetHashCode();
        }
        /// <summary>
        /// Returns True when all components are equal
        /// </summary>
        public static bool operator ==(SimVector3D lhs, SimVector3D rhs)
        {
            return lhs.Equals(rhs);
        }
        /// <summary>
        /// Returns True when one of the components differs
        /// </summary>
        public static bool operator !=(SimVector3D lhs, SimVector3D rhs)
        {
            return !lhs.Equals(rhs);
        }

        #endregion

        #region Parse/Format

        /// <summary>
        /// Parses a vector from the form "x,y,z" (invariant culture)
        /// </summary>
        /// <param name="source">The text</param>
        /// <returns>The vector</returns>
        public static SimVector3D Parse(string source)
        {
            var v = SimMathParser.Parse(source, 3);
            return new SimVector3D(v[0], v[1], v[2]);
        }

        /// <summary>
        /// Formats the vector as "x,y,z" (invariant culture)
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return SimMathParser.Format(this.X, this.Y, this.Z);
        }

        #endregion
    }
}
