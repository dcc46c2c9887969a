using System;

namespace SIMULTAN.Data.SimMath
{
    /// <summary>
    /// A 2D size (width and height)
    /// </summary>
    public struct SimSize : IEquatable<SimSize>
    {
        #region Properties

        /// <summary>
        /// The width
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// The height
        /// </summary>
        public double Height { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimSize struct
        /// </summary>
        /// <param name="width">The width</param>
        /// <param name="height">The height</param>
        public SimSize(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        #region Equality

        /// <inheritdoc />
        public bool Equals(SimSize other)
        {
            return this.Width == other.Width && this.Height == other.Height;
        }
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is SimSize s && Equals(s);
        }
        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.Width.GetHashCode() ^ this.Height.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Formats the size as "width,height" (invariant culture)
        /// </summary>
        /// <returns>The text</returns>
        public override string ToString()
        {
            return SimMathParser.Format(this.Width, this.Height);
        }
    }
}
