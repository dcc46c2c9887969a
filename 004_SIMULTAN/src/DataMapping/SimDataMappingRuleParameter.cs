/*
 * Maps the parameters of a component, or of an instance's component, into cell values. GetMatches
 * yields each parameter that passes every filter as a boxed (parameter, instance) pair, with a
 * null instance when started from a component. GetPropertyValue unpacks that pair and reads the
 * value either from the instance or from the parameter itself. For the Value property, GetValue
 * can widen the single value into a block of a big table, according to ParameterRange. The rule
 * has no child rules, so its matches are leaves.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A rule that maps the parameters of a component (started from a component) or of an instance's component with the
    /// instance's values (started from an instance)
    /// </summary>
    public class SimDataMappingRuleParameter : SimDataMappingRuleBase<SimDataMappingParameterMappingProperties, SimDataMappingFilterParameter>,
        ISimDataMappingComponentRuleChild, ISimDataMappingInstanceRuleChild
    {
        #region Properties

        /// <summary>
        /// Which part of the value is written for <see cref="SimDataMappingParameterMappingProperties.Value"/>
        /// </summary>
        public SimDataMappingParameterRange ParameterRange
        {
            get { return this.parameterRange; }
            set { if (this.parameterRange != value) { this.parameterRange = value; NotifyPropertyChanged(nameof(ParameterRange)); } }
        }
        /// <summary>
        /// SingleValue by default, so Value writes one cell unless another range is chosen.
        /// </summary>
        private SimDataMappingParameterRange parameterRange = SimDataMappingParameterRange.SingleValue;

        /// <inheritdoc />
        private protected override IEnumerable<ISimDataMappingRuleBase> ChildRules => Enumerable.Empty<ISimDataMappingRuleBase>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingRuleParameter class
        /// </summary>
        /// <param name="sheetName">The sheet the rule writes to</param>
        public SimDataMappingRuleParameter(string sheetName) : base(sheetName) { }

        /// <summary>
        /// Creates a copy of the rule
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingRuleParameter Clone()
        {
            // ParameterRange is set here because this rule keeps it itself; there are no children
            // to clone.
            var copy = new SimDataMappingRuleParameter(this.SheetName) { ParameterRange = this.ParameterRange };
            CopyTo(copy, x => x.Clone());
            return copy;
        }

        /// <inheritdoc />
        internal override ISimDataMappingRuleBase CloneRule()
        {
            return Clone();
        }

        #region Execution

        /// <inheritdoc />
        private protected override IEnumerable<object> GetMatches(object rootObject, SimTraversalState state)
        {
            switch (rootObject)
            {
                case SimComponent component:
                    // The tuple is boxed as object, and GetPropertyValue relies on exactly this
                    // (SimBaseParameter, SimComponentInstance) shape when it casts back. ToList
                    // runs the filters once, at the time of the call.
                    return component.Parameters.Where(p => this.Filter.All(f => f.Match(p)))
                        .Select(p => (object)(p, (SimComponentInstance)null)).ToList();
                case SimComponentInstance instance:
                    // An instance without a component has no parameters to map, so it yields no
                    // matches rather than failing.
                    if (instance.Component == null)
                        return Enumerable.Empty<object>();
                    return instance.Component.Parameters.Where(p => this.Filter.All(f => f.Match(p)))
                        .Select(p => (object)(p, instance)).ToList();
                default:
                    throw new NotSupportedException("Unsupported root object");
            }
        }

        /// <inheritdoc />
        private protected override object GetPropertyValue(object match, SimDataMappingParameterMappingProperties property)
        {
            var (parameter, instance) = ((SimBaseParameter, SimComponentInstance))match;
            // With an instance, the value comes from that instance's persistent per-instance
            // values, so the same parameter can map differently for each instance; otherwise the
            // parameter's own value is used.
            var value = instance != null ? instance.InstanceParameterValuesPersistent[parameter] : parameter.Value;

            switch (property)
            {
                case SimDataMappingParameterMappingProperties.ID:
                    return ToCellValue(parameter.Id.LocalId);
                case SimDataMappingParameterMappingProperties.Name:
                    return parameter.NameTaxonomyEntry?.GetDisplayName();
                case SimDataMappingParameterMappingProperties.Value:
                    return GetValue(parameter, value);
                case SimDataMappingParameterMappingProperties.Min:
                    // Min and Max exist only for double and integer parameters; other kinds give
                    // null.
                    if (parameter is SimDoubleParameter dMin)
                        return dMin.ValueMin;
                    if (parameter is SimIntegerParameter iMin)
                        return iMin.ValueMin;
                    return null;
                case SimDataMappingParameterMappingProperties.Max:
                    if (parameter is SimDoubleParameter dMax)
                        return dMax.ValueMax;
                    if (parameter is SimIntegerParameter iMax)
                        return iMax.ValueMax;
                    return null;
                case SimDataMappingParameterMappingProperties.TextValue:
                    var cellValue = ToCellValue(value);
                    // Formatting uses the invariant culture, so 1.5 becomes "1.5" whatever the
                    // machine's locale; a null cell value stays null.
                    return cellValue == null ? null : Convert.ToString(cellValue, CultureInfo.InvariantCulture);
                case SimDataMappingParameterMappingProperties.Unit:
                    return GetUnit(parameter);
                default:
                    throw new NotSupportedException("Unsupported property");
            }
        }

        private object GetValue(SimBaseParameter parameter, object value)
        {
            // A single cell is written when SingleValue is chosen, when the value is not backed by
            // a big-table source, or when that source has no table.
            if (this.ParameterRange == SimDataMappingParameterRange.SingleValue ||
                !(parameter.ValueSource is SimMultiValueBigTableParameterSource source) || source.Table == null)
                return ToCellValue(value);

            var table = source.Table;
            int rows = table.RowHeaders.Count, columns = table.ColumnHeaders.Count;
            int rowStart = 0, columnStart = 0;
            // Only CurrentRow and CurrentColumn narrow the block; any other range keeps the whole
            // table starting at 0,0.
            if (this.ParameterRange == SimDataMappingParameterRange.CurrentRow)
            {
                // Example: a 3 by 4 table with source.Row 1 gives rowStart 1 and rows 1, so the
                // block is a 1 by 4 array holding row 1.
                rowStart = source.Row;
                rows = 1;
            }
            else if (this.ParameterRange == SimDataMappingParameterRange.CurrentColumn)
            {
                columnStart = source.Column;
                columns = 1;
            }

            var block = new object[rows, columns];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < columns; c++)
                    block[r, c] = ToCellValue(table[rowStart + r, columnStart + c]);
            return block;
        }

        /// <summary>
        /// Returns the unit of a numeric parameter, null for other parameters
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <returns>The unit</returns>
        internal static string GetUnit(SimBaseParameter parameter)
        {
            if (parameter is SimDoubleParameter doubleParameter)
                return doubleParameter.Unit;
            if (parameter is SimIntegerParameter integerParameter)
                return integerParameter.Unit;
            return null;
        }

        #endregion
    }
}
