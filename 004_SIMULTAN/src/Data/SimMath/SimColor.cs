using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// A color with alpha, red, green and blue channel (one byte each)
    /// </summary>
    public struct SimColor : IEquatable<SimColor>
    {
        #region Properties

        /// <summary>
        /// The alpha channel (0 = transparent, 255 = opaque)
        /// </summary>
        public byte A { get; set; }
        /// <summary>
        /// The red channel
        /// </summary>
        public byte R { get; set; }
        /// <summary>
        /// The green channel
        /// </summary>
        public byte G { get; set; }
        /// <summary>
        /// The blue channel
        /// </summary>
        public byte B { get; set; }

        #endregion

        #region Creation

        /// <summary>
        /// Creates a color from all four channels
        /// </summary>
        /// <param name="a">The alpha channel</param>
        /// <param name="r">The red channel</param>
        /// <param name="g">The green channel</param>
        /// <param name="b">The blue channel</param>
        /// <returns>The color</returns>
        public static SimColor FromArgb(byte a, byte r, byte g, byte b)
        {
            return new SimColor { A = a, R = r, G = g, B = b };
        }

        /// <summary>
        /// Creates an opaque color
        /// </summary>
        /// <param name="r">The red channel</param>
        /// <param name="g">The green channel</param>
        /// <param name="b">The blue channel</param>
        /// <returns>The color</returns>
        public static SimColor FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }

        #endregion

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimColor other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimColor c && Equals(c);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }
        /// <summary>
        /// Returns True when all channels are equal
        /// </summary>
        public static bool operator ==(SimColor lhs, SimColor rhs)
        {
            return lhs.Equals(rhs);
        }
        /// <summary>
        /// Returns True when one of the channels differs
        /// </summary>
        public static bool operator !=(SimColor lhs, SimColor rhs)
        {
            return !lhs.Equals(rhs);
        }

        #endregion

        /// <summary>
        /// Formats the color as "#AARRGGBB"
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }
}
