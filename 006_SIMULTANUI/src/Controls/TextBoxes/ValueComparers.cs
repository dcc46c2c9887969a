using System.Collections.Generic;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Compares the values of a <see cref="DTTextBox"/>: texts are equal when they are the same characters (null and
    /// empty count as the same)
    /// </summary>
    public class StringComparer : IEqualityComparer<string>
    {
        /// <inheritdoc />
        public bool Equals(string x, string y)
        {
            return string.Equals(x ?? string.Empty, y ?? string.Empty);
        }
        /// <inheritdoc />
        public int GetHashCode(string obj)
        {
            return (obj ?? string.Empty).GetHashCode();
        }
    }

    /// <summary>
    /// Compares the values of a <see cref="DoubleTextBox"/>: NaN equals NaN
    /// </summary>
    public class DoubleComparer : IEqualityComparer<double>
    {
        /// <inheritdoc />
        public bool Equals(double x, double y)
        {
            return x.Equals(y);
        }
        /// <inheritdoc />
        public int GetHashCode(double obj)
        {
            return obj.GetHashCode();
        }
    }

    /// <summary>
    /// Compares the values of an <see cref="Int64TextBox"/>
    /// </summary>
    public class Int64Comparer : IEqualityComparer<long>
    {
        /// <inheritdoc />
        public bool Equals(long x, long y)
        {
            return x == y;
        }
        /// <inheritdoc />
        public int GetHashCode(long obj)
        {
            return obj.GetHashCode();
        }
    }

    /// <summary>
    /// Compares the values of an <see cref="UInt64TextBox"/>
    /// </summary>
    public class UInt64Comparer : IEqualityComparer<ulong>
    {
        /// <inheritdoc />
        public bool Equals(ulong x, ulong y)
        {
            return x == y;
        }
        /// <inheritdoc />
        public int GetHashCode(ulong obj)
        {
            return obj.GetHashCode();
        }
    }

    /// <summary>
    /// Compares the values of an <see cref="UIntTextBox"/>
    /// </summary>
    public class UIntComparer : IEqualityComparer<uint>
    {
        /// <inheritdoc />
        public bool Equals(uint x, uint y)
        {
            return x == y;
        }
        /// <inheritdoc />
        public int GetHashCode(uint obj)
        {
            return obj.GetHashCode();
        }
    }
}
