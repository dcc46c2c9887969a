using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using System;

namespace SIMULTAN.Data.MultiValues
{
    /// <summary>
    /// A value pointer to one cell of a <see cref="SimMultiValueBigTable"/>
    /// </summary>
    public class SimMultiValueBigTableParameterSource : SimMultiValueParameterSource
    {
        /// <summary>
        /// The table this pointer points into
        /// </summary>
        public SimMultiValueBigTable Table => (SimMultiValueBigTable)ValueField;

        /// <summary>
        /// The zero-based row index of the cell
        /// </summary>
        public int Row { get; }
        /// <summary>
        /// The zero-based column index of the cell
        /// </summary>
        public int Column { get; }

        /// <summary>
        /// Initializes a new instance of the SimMultiValueBigTableParameterSource class
        /// </summary>
        /// <param name="table">The table</param>
        /// <param name="row">The zero-based row index of the cell</param>
        /// <param name="column">The zero-based column index of the cell</param>
        public SimMultiValueBigTableParameterSource(SimMultiValueBigTable table, int row, int column) : base(table)
        {
            this.Row = row;
            this.Column = column;
        }

        /// <inheritdoc />
        protected override string[] OffsetParameterKeys => new string[] { ReservedParameterKeys.MVBT_OFFSET_X, ReservedParameterKeys.MVBT_OFFSET_Y };

        /// <inheritdoc />
        /// <remarks>The offset parameters (rounded) move the pointer by columns (X) and rows (Y).
        /// Returns null when the cell does not exist (e.g., after the table was made smaller)</remarks>
        public override object GetValue()
        {
            int row = Row + (int)Math.Round(GetOffset(ReservedParameterKeys.MVBT_OFFSET_Y));
            int column = Column + (int)Math.Round(GetOffset(ReservedParameterKeys.MVBT_OFFSET_X));

            if (row < 0 || row >= Table.RowHeaders.Count || column < 0 || column >= Table.ColumnHeaders.Count)
                return null;
            return Table[row, column];
        }

        /// <inheritdoc />
        public override SimParameterValueSource Clone()
        {
            return new SimMultiValueBigTableParameterSource(Table, Row, Column);
        }
    }
}
