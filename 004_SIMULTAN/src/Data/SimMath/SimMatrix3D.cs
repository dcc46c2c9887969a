using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// A 4x4 matrix for transformations in 3D space. Points are row vectors which are multiplied from the left
    /// (p' = p * M), the translation is stored in the fourth row (<see cref="OffsetX"/>, <see cref="OffsetY"/>, <see cref="OffsetZ"/>).
    /// The default value is the identity matrix
    /// </summary>
    public struct SimMatrix3D : IEquatable<SimMatrix3D>
    {
        #region Fields

        /// <summary>
        /// False as long as the matrix is the default value (identity) and no value has been set
        /// </summary>
        private bool isSet;
        private double m11;
        private double m12;
        private double m13;
        private double m14;
        private double m21;
        private double m22;
        private double m23;
        private double m24;
        private double m31;
        private double m32;
        private double m33;
        private double m34;
        private double offsetX;
        private double offsetY;
        private double offsetZ;
        private double m44;

        #endregion

        #region Properties

        /// <summary>
        /// The identity matrix
        /// </summary>
        public static SimMatrix3D Identity => new SimMatrix3D();

        /// <summary>
        /// The value in row 1, column 1
        /// </summary>
        public double M11
        {
            get { return isSet ? m11 : 1.0; }
            set { Materialize(); m11 = value; }
        }
        /// <summary>
        /// The value in row 1, column 2
        /// </summary>
        public double M12
        {
            get { return isSet ? m12 : 0.0; }
            set { Materialize(); m12 = value; }
        }
        /// <summary>
        /// The value in row 1, column 3
        /// </summary>
        public double M13
        {
            get { return isSet ? m13 : 0.0; }
            set { Materialize(); m13 = value; }
        }
        /// <summary>
        /// The value in row 1, column 4
        /// </summary>
        public double M14
        {
            get { return isSet ? m14 : 0.0; }
            set { Materialize(); m14 = value; }
        }
        /// <summary>
        /// The value in row 2, column 1
        /// </summary>
        public double M21
        {
            get { return isSet ? m21 : 0.0; }
            set { Materialize(); m21 = value; }
        }
        /// <summary>
        /// The value in row 2, column 2
        /// </summary>
        public double M22
        {
            get { return isSet ? m22 : 1.0; }
            set { Materialize(); m22 = value; }
        }
        /// <summary>
        /// The value in row 2, column 3
        /// </summary>
        public double M23
        {
            get { return isSet ? m23 : 0.0; }
            set { Materialize(); m23 = value; }
        }
        /// <summary>
        /// The value in row 2, column 4
        /// </summary>
        public double M24
        {
            get { return isSet ? m24 : 0.0; }
            set { Materialize(); m24 = value; }
        }
        /// <summary>
        /// The value in row 3, column 1
        /// </summary>
        public double M31
        {
            get { return isSet ? m31 : 0.0; }
            set { Materialize(); m31 = value; }
        }
        /// <summary>
        /// The value in row 3, column 2
        /// </summary>
        public double M32
        {
            get { return isSet ? m32 : 0.0; }
            set { Materialize(); m32 = value; }
        }
        /// <summary>
        /// The value in row 3, column 3
        /// </summary>
        public double M33
        {
            get { return isSet ? m33 : 1.0; }
            set { Materialize(); m33 = value; }
        }
        /// <summary>
        /// The value in row 3, column 4
        /// </summary>
        public double M34
        {
            get { return isSet ? m34 : 0.0; }
            set { Materialize(); m34 = value; }
        }
        /// <summary>
        /// The translation along the X axis (row 4, column 1)
        /// </summary>
        public double OffsetX
        {
            get { return isSet ? offsetX : 0.0; }
            set { Materialize(); offsetX = value; }
        }
        /// <summary>
        /// The translation along the Y axis (row 4, column 2)
        /// </summary>
        public double OffsetY
        {
            get { return isSet ? offsetY : 0.0; }
            set { Materialize(); offsetY = value; }
        }
        /// <summary>
        /// The translation along the Z axis (row 4, column 3)
        /// </summary>
        public double OffsetZ
        {
            get { return isSet ? offsetZ : 0.0; }
            set { Materialize(); offsetZ = value; }
        }
        /// <summary>
        /// The value in row 4, column 4
        /// </summary>
        public double M44
        {
            get { return isSet ? m44 : 1.0; }
            set { Materialize(); m44 = value; }
        }
        /// <summary>
        /// Returns True when the matrix is the identity matrix
        /// </summary>
        public bool IsIdentity => Equals(Identity);

        /// <summary>
        /// Returns True when the last column is (0,0,0,1), i.e., the matrix does not project
        /// </summary>
        public bool IsAffine => M14 == 0 && M24 == 0 && M34 == 0 && M44 == 1;

        /// <summary>
        /// The determinant of the matrix
        /// </summary>
        public double Determinant
        {
            get
            {
                return Determinant4(ToArray());
            }
        }

        /// <summary>
        /// Returns True when the matrix can be inverted
        /// </summary>
        public bool HasInverse => Determinant != 0;

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimMatrix3D struct from all its values (row by row)
        /// </summary>
        public SimMatrix3D(double m11, double m12, double m13, double m14,
                           double m21, double m22, double m23, double m24,
                           double m31, double m32, double m33, double m34,
                           double offsetX, double offsetY, double offsetZ, double m44)
        {
            this.isSet = true;
            this.m11 = m11; this.m12 = m12; this.m13 = m13; this.m14 = m14;
            this.m21 = m21; this.m22 = m22; this.m23 = m23; this.m24 = m24;
            this.m31 = m31; this.m32 = m32; this.m33 = m33; this.m34 = m34;
            this.offsetX = offsetX; this.offsetY = offsetY; this.offsetZ = offsetZ; this.m44 = m44;
        }

        #endregion

        #region Transform

        /// <summary>
        /// Transforms a point (including translation and projection)
        /// </summary>
        /// <param name="point">The point</param>
        /// <returns>The transformed point</returns>
        public SimPoint3D Transform(SimPoint3D point)
        {
            double x = point.X * M11 + point.Y * M21 + point.Z * M31 + OffsetX;
            double y = point.X * M12 + point.Y * M22 + point.Z * M32 + OffsetY;
            double z = point.X * M13 + point.Y * M23 + point.Z * M33 + OffsetZ;

            if (!IsAffine)
            {
                double w = point.X * M14 + point.Y * M24 + point.Z * M34 + M44;
                x /= w;
                y /= w;
                z /= w;
            }

            return new SimPoint3D(x, y, z);
        }

        /// <summary>
        /// Transforms all points of an array in place
        /// </summary>
        /// <param name="points">The points</param>
        public void Transform(SimPoint3D[] points)
        {
            for (int i = 0; i < points.Length; i++)
                points[i] = Transform(points[i]);
        }

        /// <summary>
        /// Transforms a vector (translation does not apply to vectors)
        /// </summary>
        /// <param name="vector">The vector</param>
        /// <returns>The transformed vector</returns>
        public SimVector3D Transform(SimVector3D vector)
        {
            return new SimVector3D(
                vector.X * M11 + vector.Y * M21 + vector.Z * M31,
                vector.X * M12 + vector.Y * M22 + vector.Z * M32,
                vector.X * M13 + vector.Y * M23 + vector.Z * M33);
        }

        #endregion

        #region Operations

        /// <summary>
        /// Multiplies two matrices. Transforming with the result equals transforming with matrix1 first, then with matrix2
        /// </summary>
        public static SimMatrix3D operator *(SimMatrix3D matrix1, SimMatrix3D matrix2)
        {
            var a = matrix1.ToArray();
            var b = matrix2.ToArray();
            var r = new double[16];
            for (int row = 0; row < 4; row++)
                for (int col = 0; col < 4; col++)
                {
                    double sum = 0;
                    for (int k = 0; k < 4; k++)
                        sum += a[row * 4 + k] * b[k * 4 + col];
                    r[row * 4 + col] = sum;
                }
            return FromArray(r);
        }

        /// <summary>
        /// Multiplies two matrices, see <see cref="op_Multiply(SimMatrix3D, SimMatrix3D)"/>
        /// </summary>
        public static SimMatrix3D Multiply(SimMatrix3D matrix1, SimMatrix3D matrix2)
        {
            return matrix1 * matrix2;
        }

        /// <summary>
        /// Appends a matrix: the result first applies this matrix, then the given one
        /// </summary>
        /// <param name="matrix">The matrix to append</param>
        public void Append(SimMatrix3D matrix)
        {
            this = this * matrix;
        }

        /// <summary>
        /// Prepends a matrix: the result first applies the given matrix, then this one
        /// </summary>
        /// <param name="matrix">The matrix to prepend</param>
        public void Prepend(SimMatrix3D matrix)
        {
            this = matrix * this;
        }

        /// <summary>
        /// Appends a translation
        /// </summary>
        /// <param name="offset">The translation</param>
        public void Translate(SimVector3D offset)
        {
            Append(TranslationMatrix(offset));
        }

        /// <summary>
        /// Prepends a translation
        /// </summary>
        /// <param name="offset">The translation</param>
        public void TranslatePrepend(SimVector3D offset)
        {
            Prepend(TranslationMatrix(offset));
        }

        /// <summary>
        /// Appends a scaling around the origin
        /// </summary>
        /// <param name="scale">The scaling factors along the axes</param>
        public void Scale(SimVector3D scale)
        {
            Append(ScalingMatrix(scale, new SimPoint3D(0, 0, 0)));
        }

        /// <summary>
        /// Appends a scaling around a center point
        /// </summary>
        /// <param name="scale">The scaling factors along the axes</param>
        /// <param name="center">The point that stays in place</param>
        public void ScaleAt(SimVector3D scale, SimPoint3D center)
        {
            Append(ScalingMatrix(scale, center));
        }

        /// <summary>
        /// Appends a rotation around the origin
        /// </summary>
        /// <param name="quaternion">The rotation</param>
        public void Rotate(SimQuaternion quaternion)
        {
            Append(RotationMatrix(quaternion, new SimPoint3D(0, 0, 0)));
        }

        /// <summary>
        /// Appends a rotation around a center point
        /// </summary>
        /// <param name="quaternion">The rotation</param>
        /// <param name="center">The point that stays in place</param>
        public void RotateAt(SimQuaternion quaternion, SimPoint3D center)
        {
            Append(RotationMatrix(quaternion, center));
        }

        /// <summary>
        /// Replaces the matrix by its inverse
        /// </summary>
        /// <exception cref="InvalidOperationException">When the matrix can not be inverted</exception>
        public void Invert()
        {
            // Gauss-Jordan elimination with partial pivoting
            var a = ToArray();
            var inv = Identity.ToArray();

            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < 4; row++)
                    if (Math.Abs(a[row * 4 + col]) > Math.Abs(a[pivot * 4 + col]))
                        pivot = row;

                if (a[pivot * 4 + col] == 0)
                    throw new InvalidOperationException("The matrix is not invertible");

                if (pivot != col)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        (a[col * 4 + k], a[pivot * 4 + k]) = (a[pivot * 4 + k], a[col * 4 + k]);
                        (inv[col * 4 + k], inv[pivot * 4 + k]) = (inv[pivot * 4 + k], inv[col * 4 + k]);
                    }
                }

                double div = a[col * 4 + col];
                for (int k = 0; k < 4; k++)
                {
                    a[col * 4 + k] /= div;
                    inv[col * 4 + k] /= div;
                }

                for (int row = 0; row < 4; row++)
                {
                    if (row != col)
                    {
                        double factor = a[row * 4 + col];
                        if (factor != 0)
                        {
                            for (int k = 0; k < 4; k++)
                            {
                                a[row * 4 + k] -= factor * a[col * 4 + k];
                                inv[row * 4 + k] -= factor * inv[col * 4 + k];
                            }
                        }
                    }
                }
            }

            this = FromArray(inv);
        }

        #endregion

        #region Helpers

        private static SimMatrix3D TranslationMatrix(SimVector3D offset)
        {
            return new SimMatrix3D(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, offset.X, offset.Y, offset.Z, 1);
        }

        private static SimMatrix3D ScalingMatrix(SimVector3D scale, SimPoint3D center)
        {
            return new SimMatrix3D(scale.X, 0, 0, 0, 0, scale.Y, 0, 0, 0, 0, scale.Z, 0,
                center.X - scale.X * center.X, center.Y - scale.Y * center.Y, center.Z - scale.Z * center.Z, 1);
        }

        private static SimMatrix3D RotationMatrix(SimQuaternion q, SimPoint3D center)
        {
            double x2 = q.X + q.X, y2 = q.Y + q.Y, z2 = q.Z + q.Z;
            double xx = q.X * x2, xy = q.X * y2, xz = q.X * z2;
            double yy = q.Y * y2, yz = q.Y * z2, zz = q.Z * z2;
            double wx = q.W * x2, wy = q.W * y2, wz = q.W * z2;

            var m = new SimMatrix3D(
                1.0 - (yy + zz), xy + wz, xz - wy, 0,
                xy - wz, 1.0 - (xx + zz), yz + wx, 0,
                xz + wy, yz - wx, 1.0 - (xx + yy), 0,
                0, 0, 0, 1);

            // Keep the center in place
            var movedCenter = m.Transform(center);
            m.OffsetX = center.X - movedCenter.X;
            m.OffsetY = center.Y - movedCenter.Y;
            m.OffsetZ = center.Z - movedCenter.Z;
            return m;
        }

        private void Materialize()
        {
            if (!isSet)
            {
                this.m11 = 1.0;
                this.m12 = 0.0;
                this.m13 = 0.0;
                this.m14 = 0.0;
                this.m21 = 0.0;
                this.m22 = 1.0;
                this.m23 = 0.0;
                this.m24 = 0.0;
                this.m31 = 0.0;
                this.m32 = 0.0;
                this.m33 = 1.0;
                this.m34 = 0.0;
                this.offsetX = 0.0;
                this.offsetY = 0.0;
                this.offsetZ = 0.0;
                this.m44 = 1.0;
                this.isSet = true;
            }
        }

        private double[] ToArray()
        {
            return new double[]
            {
                M11, M12, M13, M14,
                M21, M22, M23, M24,
                M31, M32, M33, M34,
                OffsetX, OffsetY, OffsetZ, M44
            };
        }

        private static SimMatrix3D FromArray(double[] m)
        {
            return new SimMatrix3D(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7],
                m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]);
        }

        private static double Determinant3(double a, double b, double c, double d, double e, double f, double g, double h, double i)
        {
            return a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
        }

        private static double Determinant4(double[] m)
        {
            return m[0] * Determinant3(m[5], m[6], m[7], m[9], m[10], m[11], m[13], m[14], m[15])
                 - m[1] * Determinant3(m[4], m[6], m[7], m[8], m[10], m[11], m[12], m[14], m[15])
                 + m[2] * Determinant3(m[4], m[5], m[7], m[8], m[9], m[11], m[12], m[13], m[15])
                 - m[3] * Determinant3(m[4], m[5], m[6], m[8], m[9], m[10], m[12], m[13], m[14]);
        }

        #endregion

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimMatrix3D other)
        {
            var a = ToArray();
            var b = other.ToArray();
            for (int i = 0; i < 16; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimMatrix3D m && Equals(m);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            int hash = 0;
            foreach (var v in ToArray())
                hash = hash * 31 + v.GetHashCode();
            return hash;
        }
        /// <summary>
        /// Returns True when all values are equal
        /// </summary>
        public static bool operator ==(SimMatrix3D lhs, SimMatrix3D rhs)
        {
            return lhs.Equals(rhs);
        }
        /// <summary>
        /// Returns True when one of the values differs
        /// </summary>
        public static bool operator !=(SimMatrix3D lhs, SimMatrix3D rhs)
        {
            return !lhs.Equals(rhs);
        }

        #endregion

        #region Parse/Format

        /// <summary>
        /// Parses a matrix from its 16 values, row by row, separated by ',' (invariant culture)
        /// </summary>
        /// <param name="source">The text</param>
        /// <returns>The matrix</returns>
        public static SimMatrix3D Parse(string source)
        {
            return FromArray(SimMathParser.Parse(source, 16));
        }

        /// <summary>
        /// Formats the matrix as its 16 values, row by row, separated by ',' (invariant culture)
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return SimMathParser.Format(ToArray());
        }

        #endregion
    }
}
