using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// A rotation in 3D space, stored as quaternion. The default value is the identity rotation
    /// </summary>
    public struct SimQuaternion : IEquatable<SimQuaternion>
    {
        #region Fields

        /// <summary>
        /// False as long as the quaternion is the default value (identity) and no value has been set
        /// </summary>
        private bool isSet;
        private double x;
        private double y;
        private double z;
        private double w;

        #endregion

        #region Properties

        /// <summary>
        /// The rotation that does nothing
        /// </summary>
        public static SimQuaternion Identity => new SimQuaternion(0, 0, 0, 1);

        /// <summary>
        /// The X component
        /// </summary>
        public double X
        {
            get { return x; }
            set { Materialize(); x = value; }
        }
        /// <summary>
        /// The Y component
        /// </summary>
        public double Y
        {
            get { return y; }
            set { Materialize(); y = value; }
        }
        /// <summary>
        /// The Z component
        /// </summary>
        public double Z
        {
            get { return z; }
            set { Materialize(); z = value; }
        }
        /// <summary>
        /// The W (scalar) component
        /// </summary>
        public double W
        {
            get { return isSet ? w : 1.0; }
            set { Materialize(); w = value; }
        }

        /// <summary>
        /// Returns True when the quaternion is the identity rotation
        /// </summary>
        public bool IsIdentity => X == 0 && Y == 0 && Z == 0 && W == 1;

        /// <summary>
        /// The rotation axis (normalized). The Y axis for the identity rotation
        /// </summary>
        public SimVector3D Axis
        {
            get
            {
                var axis = new SimVector3D(X, Y, Z);
                if (axis.LengthSquared == 0 || IsIdentity)
                    return new SimVector3D(0, 1, 0);
                axis.Normalize();
                return axis;
            }
        }

        /// <summary>
        /// The rotation angle around the <see cref="Axis"/> in degrees (0 to 360)
        /// </summary>
        public double Angle
        {
            get
            {
                double length = Math.Sqrt(X * X + Y * Y + Z * Z);
                return Math.Atan2(length, W) * 360.0 / Math.PI;
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimQuaternion struct from its components
        /// </summary>
        /// <param name="x">The X component</param>
        /// <param name="y">The Y component</param>
        /// <param name="z">The Z component</param>
        /// <param name="w">The W component</param>
        public SimQuaternion(double x, double y, double z, double w)
        {
            this.isSet = true;
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>
        /// Initializes a new instance of the SimQuaternion struct as rotation around an axis
        /// </summary>
        /// <param name="axisOfRotation">The rotation axis (must not be zero)</param>
        /// <param name="angleInDegrees">The rotation angle in degrees</param>
        public SimQuaternion(SimVector3D axisOfRotation, double angleInDegrees)
        {
            if (axisOfRotation.LengthSquared == 0)
                throw new InvalidOperationException("The rotation axis must not be zero");

            double halfAngle = angleInDegrees * Math.PI / 360.0;
            axisOfRotation.Normalize();
            axisOfRotation *= Math.Sin(halfAngle);

            this.isSet = true;
            this.x = axisOfRotation.X;
            this.y = axisOfRotation.Y;
            this.z = axisOfRotation.Z;
            this.w = Math.Cos(halfAngle);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scales the quaternion to length 1
        /// </summary>
        public void Normalize()
        {
            double length = Math.Sqrt(X * X + Y * Y + Z * Z + W * W);
            X /= length;
            Y /= length;
            Z /= length;
            W /= length;
        }

        /// <summary>
        /// Replaces the quaternion by its conjugate (the reverse rotation for unit quaternions)
        /// </summary>
        public void Conjugate()
        {
            X = -X;
            Y = -Y;
            Z = -Z;
        }

        /// <summary>
        /// Replaces the quaternion by its inverse
        /// </summary>
        public void Invert()
        {
            double lengthSquared = X * X + Y * Y + Z * Z + W * W;
            Conjugate();
            X /= lengthSquared;
            Y /= lengthSquared;
            Z /= lengthSquared;
            W /= lengthSquared;
        }

        /// <summary>
        /// Multiplies two quaternions. The result first rotates by right, then by left
        /// </summary>
        public static SimQuaternion operator *(SimQuaternion left, SimQuaternion right)
        {
            return new SimQuaternion(
                left.W * right.X + left.X * right.W + left.Y * right.Z - left.Z * right.Y,
                left.W * right.Y - left.X * right.Z + left.Y * right.W + left.Z * right.X,
                left.W * right.Z + left.X * right.Y - left.Y * right.X + left.Z * right.W,
                left.W * right.W - left.X * right.X - left.Y * right.Y - left.Z * right.Z);
        }

        private void Materialize()
        {
            if (!isSet)
            {
                this.w = 1.0;
                this.isSet = true;
            }
        }

        #endregion

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimQuaternion other)
        {
            return X == other.X && Y == other.Y && Z == other.Z && W == other.W;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimQuaternion q && Equals(q);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode() ^ W.GetHashCode();
        }
        /// <summary>
        /// Returns True when all components are equal
        /// </summary>
        public static bool operator ==(SimQuaternion lhs, SimQuaternion rhs)
        {
            return lhs.Equals(rhs);
        }
        /// <summary>
        /// Returns True when one of the components differs
        /// </summary>
        public static bool operator !=(SimQuaternion lhs, SimQuaternion rhs)
        {
            return !lhs.Equals(rhs);
        }

        #endregion

        #region Parse/Format

        /// <summary>
        /// Parses a quaternion from the form "x,y,z,w" (invariant culture)
        /// </summary>
        /// <param name="source">The text</param>
        /// <returns>The quaternion</returns>
        public static SimQuaternion Parse(string source)
        {
            var v = SimMathParser.Parse(source, 4);
            return new SimQuaternion(v[0], v[1], v[2], v[3]);
        }

        /// <summary>
        /// Formats the quaternion as "x,y,z,w" (invariant culture)
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return SimMathParser.Format(X, Y, Z, W);
        }

        #endregion
    }
}
