using SIMULTAN.Data.Components;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// A value pointer to a position in a <see cref="SimMultiValueField3D"/>
    /// </summary>
    public class SimMultiValueField3DParameterSource : SimMultiValueParameterSource
    {
        /// <summary>
        /// The position along the X axis
        /// </summary>
        public double AxisValueX { get; }
        /// <summary>
        /// The position along the Y axis
        /// </summary>
        public double AxisValueY { get; }
        /// <summary>
        /// The position along the Z axis
        /// </summary>
        public double AxisValueZ { get; }

        /// <summary>
        /// Initializes a new instance of the SimMultiValueField3DParameterSource class
        /// </summary>
        /// <param name="field">The field</param>
        /// <param name="axisValueX">The position along the X axis</param>
        /// <param name="axisValueY">The position along the Y axis</param>
        /// <param name="axisValueZ">The position along the Z axis</param>
        public SimMultiValueField3DParameterSource(SimMultiValueField3D field, double axisValueX, double axisValueY, double axisValueZ)
            : base(field)
        {
            this.AxisValueX = axisValueX;
            this.AxisValueY = axisValueY;
            this.AxisValueZ = axisValueZ;
        }

        /// <inheritdoc />
        protected override string[] OffsetParameterKeys => new string[] {
            ReservedParameterKeys.MVT_OFFSET_X, ReservedParameterKeys.MVT_OFFSET_Y, ReservedParameterKeys.MVT_OFFSET_Z };

        /// <inheritdoc />
        /// <remarks>Returns the value of the field at the position moved by the offset parameters,
        /// see <see cref="SimMultiValueField3D.GetValue(SimPoint3D)"/></remarks>
        public override object GetValue()
        {
            return ((SimMultiValueField3D)ValueField).GetValue(new SimPoint3D(
                AxisValueX + GetOffset(ReservedParameterKeys.MVT_OFFSET_X),
                AxisValueY + GetOffset(ReservedParameterKeys.MVT_OFFSET_Y),
                AxisValueZ + GetOffset(ReservedParameterKeys.MVT_OFFSET_Z)));
        }

        /// <inheritdoc />
        public override SimParameterValueSource Clone()
        {
            return new SimMultiValueField3DParameterSource((SimMultiValueField3D)ValueField, AxisValueX, AxisValueY, AxisValueZ);
        }
    }
}
