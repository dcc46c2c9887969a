/*
 * Checks the 3D and 2D math types: matrix composition, inversion, transforms about a center,
 * vector and quaternion products, and text round trips that ignore the culture. Rotate, Translate,
 * Scale and Invert change a matrix in place. Assigning a matrix copies it, so inverting the copy
 * leaves the original usable. AssertNear compares to nine decimal places because rotations given
 * in degrees leave small floating-point residues.
 */
using SIMULTAN.Data.SimMath;
using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace SIMULTAN.Tests.Foundation
{
    public class SimMathTests
    {
        private static void AssertNear(SimPoint3D expected, SimPoint3D actual)
        {
            Assert.Equal(expected.X, actual.X, 9);
            Assert.Equal(expected.Y, actual.Y, 9);
            Assert.Equal(expected.Z, actual.Z, 9);
        }

        [Fact]
        public void MatrixAppliesTransformsInOrderAndInvertUndoesThem()
        {
            var matrix = new SimMatrix3D();
            Assert.True(matrix.IsIdentity);

            // A 90 degree turn about Z maps (1,0,0) to (0,1,0); the translation then adds 10 along
            // X, giving (10,1,0).
            matrix.Rotate(new SimQuaternion(new SimVector3D(0, 0, 1), 90));
            matrix.Translate(new SimVector3D(10, 0, 0));

            // Rotation first, then translation; vectors are not translated
            AssertNear(new SimPoint3D(10, 1, 0), matrix.Transform(new SimPoint3D(1, 0, 0)));
            var vector = matrix.Transform(new SimVector3D(1, 0, 0));
            AssertNear(new SimPoint3D(0, 1, 0), (SimPoint3D)vector);

            // Assignment copies the matrix, so matrix stays unchanged for the product check below.
            var inverse = matrix;
            inverse.Invert();
            AssertNear(new SimPoint3D(1, 0, 0), inverse.Transform(new SimPoint3D(10, 1, 0)));
            // The product applies matrix first, then inverse
            AssertNear(new SimPoint3D(4, 5, 6), (matrix * inverse).Transform(new SimPoint3D(4, 5, 6)));
        }

        [Fact]
        public void RotateAtAndScaleAtKeepTheCenter()
        {
            var center = new SimPoint3D(1, 2, 3);
            var matrix = new SimMatrix3D();
            // Both operations keep the center fixed, so their combination maps the center to
            // itself.
            matrix.RotateAt(new SimQuaternion(new SimVector3D(1, 1, 0), 37), center);
            matrix.ScaleAt(new SimVector3D(2, 3, 4), center);

            AssertNear(center, matrix.Transform(center));

            var scale = new SimMatrix3D();
            scale.ScaleAt(new SimVector3D(2, 3, 4), center);
            // (2,2,3) lies 1 along X from the center (1,2,3); scaled by 2 that becomes 2, giving
            // (3,2,3).
            AssertNear(new SimPoint3D(3, 2, 3), scale.Transform(new SimPoint3D(2, 2, 3)));
        }

        [Fact]
        public void SingularMatrixCannotBeInverted()
        {
            var matrix = new SimMatrix3D();
            // A zero Y scale collapses one axis, so the matrix is singular.
            matrix.Scale(new SimVector3D(1, 0, 1));

            Assert.False(matrix.HasInverse);
            Assert.Throws<InvalidOperationException>(() => matrix.Invert());
        }

        [Fact]
        public void ProductsAndNormalize()
        {
            var x = new SimVector3D(1, 0, 0);
            var y = new SimVector3D(0, 1, 0);

            Assert.Equal(new SimVector3D(0, 0, 1), SimVector3D.CrossProduct(x, y));
            Assert.Equal(new SimVector3D(0, 0, -1), SimVector3D.CrossProduct(y, x));
            // 1·4 + 2·5 + 3·6 = 32.
            Assert.Equal(32.0, SimVector3D.DotProduct(new SimVector3D(1, 2, 3), new SimVector3D(4, 5, 6)));

            var v = new SimVector3D(3, 0, 4);
            // The length of (3,0,4) is 5, so normalizing gives (0.6,0,0.8).
            v.Normalize();
            Assert.Equal(new SimVector3D(0.6, 0, 0.8), v);

            // Two quarter turns around Z are a half turn; the default quaternion is the identity
            var quarter = new SimQuaternion(new SimVector3D(0, 0, 1), 90);
            Assert.Equal(180.0, (quarter * quarter).Angle, 9);
            Assert.True(new SimQuaternion().IsIdentity);
            Assert.Equal(quarter, new SimQuaternion() * quarter);

            // 2D: point - point is a vector, vector * vector the dot product
            var start = new SimPoint(1, 1);
            // (4,5) − (1,1) = (3,4), with length 5 and a dot product with itself of 25. Half of it
            // added to the start gives (2.5,3).
            var direction = new SimPoint(4, 5) - start;
            Assert.Equal(5.0, direction.Length);
            Assert.Equal(25.0, direction * direction);
            Assert.Equal(new SimPoint(2.5, 3), start + 0.5 * direction);
        }

        [Fact]
        public void ParseReadsWhatToStringWritesInAnyCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // German culture uses a comma as decimal separator. The assertions expect '.' for
                // decimals and ',' between components regardless.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");

                var point = new SimPoint3D(1.5, -2.25, 1e-7);
                Assert.Equal("1.5,-2.25,1E-07", point.ToString());
                Assert.Equal(point, SimPoint3D.Parse(point.ToString()));
                // Whitespace around components is accepted.
                Assert.Equal(new SimVector3D(1, 2, 3), SimVector3D.Parse(" 1, 2 ,3 "));

                var matrix = new SimMatrix3D();
                matrix.Translate(new SimVector3D(1, 2, 3));
                Assert.Equal(matrix, SimMatrix3D.Parse(matrix.ToString()));

                // Too few components, or the wrong separator, throw FormatException.
                Assert.Throws<FormatException>(() => SimPoint3D.Parse("1,2"));
                Assert.Throws<FormatException>(() => SimPoint.Parse("1;2"));
            }
            finally
            {
                // Restoring the culture keeps later tests on the same thread unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
