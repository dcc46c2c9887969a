using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// A value field over three axes. Holds one value for each combination of X, Y and Z axis entries;
    /// values between the entries are interpolated when <see cref="CanInterpolate"/> is set
    /// </summary>
    public class SimMultiValueField3D : SimMultiValue
    {
        /// <summary>
        /// The axes of the field
        /// </summary>
        public enum Axis
        {
            /// <summary>
            /// The X axis
            /// </summary>
            X = 0,
            /// <summary>
            /// The Y axis
            /// </summary>
            Y = 1,
            /// <summary>
            /// The Z axis
            /// </summary>
            Z = 2,
        }

        #region Properties

        /// <inheritdoc />
        public override SimMultiValueType MVType => SimMultiValueType.Field3D;

        /// <summary>
        /// The entries of the X axis in increasing order
        /// </summary>
        public ReadOnlyCollection<double> XAxis { get; private set; }
        /// <summary>
        /// The entries of the Y axis in increasing order
        /// </summary>
        public ReadOnlyCollection<double> YAxis { get; private set; }
        /// <summary>
        /// The entries of the Z axis in increasing order
        /// </summary>
        public ReadOnlyCollection<double> ZAxis { get; private set; }

        /// <summary>
        /// When True, <see cref="GetValue(SimPoint3D)"/> interpolates linearly between the axis entries,
        /// otherwise it returns the value at the nearest entries
        /// </summary>
        public bool CanInterpolate
        {
            get { return canInterpolate; }
            set
            {
                if (canInterpolate != value)
                {
                    canInterpolate = value;
                    NotifyPropertyChanged(nameof(CanInterpolate));
                    NotifyValueChanged();
                }
            }
        }
        private bool canInterpolate;

        /// <summary>
        /// The values, X changes fastest, then Y, then Z
        /// </summary>
        private double[] values;

        /// <summary>
        /// Gets or sets the value at the given axis indices
        /// </summary>
        /// <param name="x">Index in the <see cref="XAxis"/></param>
        /// <param name="y">Index in the <see cref="YAxis"/></param>
        /// <param name="z">Index in the <see cref="ZAxis"/></param>
        /// <returns>The value at these indices</returns>
        public double this[int x, int y, int z]
        {
            get { return values[ValueIndex(x, y, z)]; }
            set
            {
                int index = ValueIndex(x, y, z);
                if (values[index] != value)
                {
                    values[index] = value;
                    NotifyValueChanged();
                }
            }
        }

        #endregion

        #region .CTOR

        /// <summary>
        /// Initializes a new instance of the SimMultiValueField3D class
        /// </summary>
        /// <param name="name">The name of the field</param>
        /// <param name="xAxis">The entries of the X axis in increasing order</param>
        /// <param name="unitX">The unit of the X axis</param>
        /// <param name="yAxis">The entries of the Y axis in increasing order</param>
        /// <param name="unitY">The unit of the Y axis</param>
        /// <param name="zAxis">The entries of the Z axis in increasing order</param>
        /// <param name="unitZ">The unit of the Z axis</param>
        /// <param name="values">The values, X changes fastest, then Y, then Z
        /// (e.g., for 2 X and 2 Y entries: (x0,y0), (x1,y0), (x0,y1), (x1,y1))</param>
        /// <param name="canInterpolate">When True, values between the axis entries are interpolated</param>
        public SimMultiValueField3D(string name, IEnumerable<double> xAxis, string unitX, IEnumerable<double> yAxis, string unitY,
            IEnumerable<double> zAxis, string unitZ, IEnumerable<double> values, bool canInterpolate)
            : base(name, unitX, unitY, unitZ)
        {
            this.XAxis = CheckAxis(xAxis, nameof(xAxis));
            this.YAxis = CheckAxis(yAxis, nameof(yAxis));
            this.ZAxis = CheckAxis(zAxis, nameof(zAxis));

            if (values == null)
                throw new ArgumentNullException(nameof(values));
            this.values = values.ToArray();
            if (this.values.Length != XAxis.Count * YAxis.Count * ZAxis.Count)
                throw new ArgumentException("The number of values does not match the number of axis entries", nameof(values));

            this.canInterpolate = canInterpolate;
        }

        private static ReadOnlyCollection<double> CheckAxis(IEnumerable<double> axis, string name)
        {
            if (axis == null)
                throw new ArgumentNullException(name);
            var list = axis.ToList();
            if (list.Count == 0)
                throw new ArgumentException("An axis needs at least one entry", name);
            return list.AsReadOnly();
        }

        #endregion

        /// <summary>
        /// Returns the value at a position. Positions outside the axes are moved onto the nearest border.
        /// When <see cref="CanInterpolate"/> is True, the value is interpolated linearly along all three axes,
        /// otherwise the value of the nearest axis entries is returned
        /// </summary>
        /// <param name="position">The position in axis coordinates</param>
        /// <returns>The value at the position</returns>
        public double GetValue(SimPoint3D position)
        {
            var (x0, x1, tx) = Locate(XAxis, position.X);
            var (y0, y1, ty) = Locate(YAxis, position.Y);
            var (z0, z1, tz) = Locate(ZAxis, position.Z);

            if (!canInterpolate)
            {
                return this[tx < 0.5 ? x0 : x1, ty < 0.5 ? y0 : y1, tz < 0.5 ? z0 : z1];
            }

            double Lerp(double a, double b, double t) => a + (b - a) * t;

            double v00 = Lerp(this[x0, y0, z0], this[x1, y0, z0], tx);
            double v10 = Lerp(this[x0, y1, z0], this[x1, y1, z0], tx);
            double v01 = Lerp(this[x0, y0, z1], this[x1, y0, z1], tx);
            double v11 = Lerp(this[x0, y1, z1], this[x1, y1, z1], tx);

            return Lerp(Lerp(v00, v10, ty), Lerp(v01, v11, ty), tz);
        }

        /// <summary>
        /// Inserts an entry into an axis, with values of 0.0. The entry lies halfway between its neighbours, one below
        /// the first entry when inserted at the start and one above the last entry when inserted at the end
        /// </summary>
        /// <param name="axis">The axis</param>
        /// <param name="index">The index the new entry gets</param>
        public void InsertAxisEntry(Axis axis, int index)
        {
            var axes = new[] { XAxis.ToList(), YAxis.ToList(), ZAxis.ToList() };
            var entries = axes[(int)axis];
            entries.Insert(index, index == 0 ? entries[0] - 1.0 :
                index == entries.Count ? entries[index - 1] + 1.0 : (entries[index - 1] + entries[index]) / 2.0);

            var newValues = new double[axes[0].Count * axes[1].Count * axes[2].Count];
            for (int z = 0; z < axes[2].Count; z++)
                for (int y = 0; y < axes[1].Count; y++)
                    for (int x = 0; x < axes[0].Count; x++)
                    {
                        var old = new[] { x, y, z };
                        if (old[(int)axis] != index)
                        {
                            if (old[(int)axis] > index)
                                old[(int)axis]--;
                            newValues[x + axes[0].Count * (y + axes[1].Count * z)] = this.values[ValueIndex(old[0], old[1], old[2])];
                        }
                    }

            this.XAxis = axes[0].AsReadOnly();
            this.YAxis = axes[1].AsReadOnly();
            this.ZAxis = axes[2].AsReadOnly();
            this.values = newValues;
            NotifyPropertyChanged(axis == Axis.X ? nameof(XAxis) : axis == Axis.Y ? nameof(YAxis) : nameof(ZAxis));
            NotifyValueChanged();
        }

        /// <summary>
        /// Finds the two axis entries around a value
        /// </summary>
        /// <returns>The indices of the lower and upper entry and the relative position (0 to 1) between them</returns>
        private static (int lower, int upper, double t) Locate(ReadOnlyCollection<double> axis, double value)
        {
            if (value <= axis[0])
                return (0, 0, 0.0);
            if (value >= axis[axis.Count - 1])
                return (axis.Count - 1, axis.Count - 1, 0.0);

            int upper = 1;
            while (axis[upper] < value)
                upper++;
            int lower = upper - 1;
            return (lower, upper, (value - axis[lower]) / (axis[upper] - axis[lower]));
        }

        private int ValueIndex(int x, int y, int z)
        {
            if (x < 0 || x >= XAxis.Count)
                throw new ArgumentOutOfRangeException(nameof(x));
            if (y < 0 || y >= YAxis.Count)
                throw new ArgumentOutOfRangeException(nameof(y));
            if (z < 0 || z >= ZAxis.Count)
                throw new ArgumentOutOfRangeException(nameof(z));
            return x + XAxis.Count * (y + YAxis.Count * z);
        }

        #region SimMultiValue

        /// <inheritdoc />
        public override SimMultiValue Clone()
        {
            return new SimMultiValueField3D(this.Name, this.XAxis, this.UnitX, this.YAxis, this.UnitY, this.ZAxis, this.UnitZ,
                this.values, this.canInterpolate);
        }

        /// <inheritdoc />
        public override SimMultiValueParameterSource CreateNewPointer()
        {
            return new SimMultiValueField3DParameterSource(this, XAxis[0], YAxis[0], ZAxis[0]);
        }

        /// <inheritdoc />
        public override SimMultiValueParameterSource CreateNewPointer(SimMultiValueParameterSource source)
        {
            if (source is SimMultiValueField3DParameterSource fieldSource)
                return new SimMultiValueField3DParameterSource(this, fieldSource.AxisValueX, fieldSource.AxisValueY, fieldSource.AxisValueZ);
            return CreateNewPointer();
        }

        #endregion
    }
}
