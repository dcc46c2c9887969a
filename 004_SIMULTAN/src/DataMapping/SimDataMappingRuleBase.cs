using SIMULTAN.Data.Taxonomy;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// Base class of the mapping rules. For each matched object the <see cref="Properties"/> are written one after the other
    /// in <see cref="MappingDirection"/>, then the child rules are executed for the object. The block of the next matched
    /// object starts at <see cref="ReferencePointConsecutive"/> of the previous block, plus <see cref="OffsetConsecutive"/>
    /// </summary>
    /// <typeparam name="TPropertyEnum">The enumeration of the properties the rule can write</typeparam>
    /// <typeparam name="TFilter">The type of the filters</typeparam>
    public abstract class SimDataMappingRuleBase<TPropertyEnum, TFilter> : ISimDataMappingRuleBase, ISimDataMappingRuleOwner
        where TFilter : SimDataMappingFilterBase
    {
        #region Properties

        /// <inheritdoc />
        public string Name
        {
            get { return this.name; }
            set { if (this.name != value) { this.name = value; NotifyPropertyChanged(nameof(Name)); } }
        }
        private string name = string.Empty;

        /// <inheritdoc />
        public string SheetName
        {
            get { return this.sheetName; }
            set { if (this.sheetName != value) { this.sheetName = value; NotifyPropertyChanged(nameof(SheetName)); } }
        }
        private string sheetName;

        /// <inheritdoc />
        public SimDataMappingDirection MappingDirection
        {
            get { return this.mappingDirection; }
            set { if (this.mappingDirection != value) { this.mappingDirection = value; NotifyPropertyChanged(nameof(MappingDirection)); } }
        }
        private SimDataMappingDirection mappingDirection = SimDataMappingDirection.Horizontal;

        /// <inheritdoc />
        public SimDataMappingReferencePoint ReferencePointParent
        {
            get { return this.referencePointParent; }
            set { if (this.referencePointParent != value) { this.referencePointParent = value; NotifyPropertyChanged(nameof(ReferencePointParent)); } }
        }
        private SimDataMappingReferencePoint referencePointParent = SimDataMappingReferencePoint.TopRight;

        /// <inheritdoc />
        public RowColumnIndex OffsetParent
        {
            get { return this.offsetParent; }
            set { if (this.offsetParent != value) { this.offsetParent = value; NotifyPropertyChanged(nameof(OffsetParent)); } }
        }
        private RowColumnIndex offsetParent;

        /// <inheritdoc />
        public SimDataMappingReferencePoint ReferencePointConsecutive
        {
            get { return this.referencePointConsecutive; }
            set { if (this.referencePointConsecutive != value) { this.referencePointConsecutive = value; NotifyPropertyChanged(nameof(ReferencePointConsecutive)); } }
        }
        private SimDataMappingReferencePoint referencePointConsecutive = SimDataMappingReferencePoint.BottomLeft;

        /// <inheritdoc />
        public RowColumnIndex OffsetConsecutive
        {
            get { return this.offsetConsecutive; }
            set { if (this.offsetConsecutive != value) { this.offsetConsecutive = value; NotifyPropertyChanged(nameof(OffsetConsecutive)); } }
        }
        private RowColumnIndex offsetConsecutive;

        /// <inheritdoc />
        public int MaxMatches
        {
            get { return this.maxMatches; }
            set { if (this.maxMatches != value) { this.maxMatches = value; NotifyPropertyChanged(nameof(MaxMatches)); } }
        }
        private int maxMatches = int.MaxValue;

        /// <inheritdoc />
        public int MaxDepth
        {
            get { return this.maxDepth; }
            set { if (this.maxDepth != value) { this.maxDepth = value; NotifyPropertyChanged(nameof(MaxDepth)); } }
        }
        private int maxDepth = int.MaxValue;

        /// <summary>
        /// The properties written for each matched object, in this order
        /// </summary>
        public ObservableCollection<TPropertyEnum> Properties { get; } = new ObservableCollection<TPropertyEnum>();

        /// <summary>
        /// The filters. An object matches when it passes all of them
        /// </summary>
        public ObservableCollection<TFilter> Filter { get; } = new ObservableCollection<TFilter>();

        /// <inheritdoc />
        public SimDataMappingTool Tool => this.parent != null ? this.parent.Tool : this.rootTool;
        private SimDataMappingTool rootTool;
        private ISimDataMappingRuleBase parent;

        ISimDataMappingRuleBase ISimDataMappingRuleOwner.Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }
        SimDataMappingTool ISimDataMappingRuleOwner.RootTool
        {
            get { return this.rootTool; }
            set { this.rootTool = value; }
        }

        ISimDataMappingRuleBase ISimDataMappingRuleOwner.CloneRule()
        {
            return CloneRule();
        }

        /// <summary>
        /// Creates a copy of the rule and its child rules
        /// </summary>
        /// <returns>The copy</returns>
        internal abstract ISimDataMappingRuleBase CloneRule();

        /// <summary>
        /// The child rules that are executed for each matched object
        /// </summary>
        private protected abstract IEnumerable<ISimDataMappingRuleBase> ChildRules { get; }

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="property">The name of the property</param>
        protected void NotifyPropertyChanged(string property)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingRuleBase class
        /// </summary>
        /// <param name="sheetName">The sheet the rule writes to</param>
        protected SimDataMappingRuleBase(string sheetName)
        {
            this.sheetName = sheetName;
        }

        #region Execution

        /// <inheritdoc />
        public void Execute(object rootObject, SimTraversalState state, SimMappedData data)
        {
            state.Range = Execute(new object[] { rootObject }, state.CurrentPosition.Add(this.OffsetParent), state, data);
        }

        /// <summary>
        /// Executes the rule on several root objects. Their matches are laid out one after the other
        /// </summary>
        /// <param name="rootObjects">The objects to start from</param>
        /// <param name="start">The cell of the first match</param>
        /// <param name="state">The traversal state</param>
        /// <param name="data">Receives the mapped data</param>
        /// <returns>The cells written</returns>
        internal RowColumnRange Execute(IEnumerable<object> rootObjects, RowColumnIndex start, SimTraversalState state, SimMappedData data)
        {
            var total = new RowColumnRange(start.Row, start.Column, 0, 0);
            var position = start;
            int matches = 0;

            foreach (var rootObject in rootObjects)
            {
                foreach (var match in GetMatches(rootObject, state))
                {
                    if (matches >= this.MaxMatches)
                        return total;

                    var range = ExecuteMatch(match, position, state, data);
                    total = RowColumnRange.Merge(total, range);
                    position = range.GetReferencePoint(this.ReferencePointConsecutive).Add(this.OffsetConsecutive);
                    matches++;
                }
            }

            return total;
        }

        private RowColumnRange ExecuteMatch(object match, RowColumnIndex position, SimTraversalState state, SimMappedData data)
        {
            var range = new RowColumnRange(position.Row, position.Column, 0, 0);
            var cell = position;

            foreach (var property in this.Properties)
            {
                var value = GetPropertyValue(match, property);
                RowColumnRange written;

                if (value is object[,] block)
                {
                    written = new RowColumnRange(cell.Row, cell.Column, block.GetLength(0), block.GetLength(1));
                    for (int r = 0; r < written.RowCount; r++)
                        for (int c = 0; c < written.ColumnCount; c++)
                            data.AddData(this.SheetName, new RowColumnIndex(cell.Row + r, cell.Column + c), block[r, c], this);
                }
                else
                {
                    written = new RowColumnRange(cell.Row, cell.Column, 1, 1);
                    data.AddData(this.SheetName, cell, value, this);
                }

                range = RowColumnRange.Merge(range, written);
                if (this.MappingDirection == SimDataMappingDirection.Horizontal)
                    cell = new RowColumnIndex(cell.Row, cell.Column + written.ColumnCount);
                else
                    cell = new RowColumnIndex(cell.Row + written.RowCount, cell.Column);
            }

            foreach (var child in this.ChildRules)
            {
                state.CurrentPosition = range.GetReferencePoint(child.ReferencePointParent);
                child.Execute(match, state, data);
                range = RowColumnRange.Merge(range, state.Range);
            }

            return range;
        }

        /// <summary>
        /// Returns the objects found from a root object that pass all filters, in traversal order
        /// </summary>
        /// <param name="rootObject">The object to start from</param>
        /// <param name="state">The traversal state (holds the geometry models)</param>
        /// <returns>The matched objects</returns>
        private protected abstract IEnumerable<object> GetMatches(object rootObject, SimTraversalState state);

        /// <summary>
        /// Returns the value of a property of a matched object. An object[,] is written as a block of cells
        /// </summary>
        /// <param name="match">The matched object</param>
        /// <param name="property">The property</param>
        /// <returns>The value</returns>
        private protected abstract object GetPropertyValue(object match, TPropertyEnum property);

        #endregion

        /// <summary>
        /// Copies the settings, properties and filters of this rule to another rule
        /// </summary>
        /// <param name="target">The rule to copy to</param>
        /// <param name="cloneFilter">Copies a filter</param>
        private protected void CopyTo(SimDataMappingRuleBase<TPropertyEnum, TFilter> target, Func<TFilter, TFilter> cloneFilter)
        {
            target.Name = this.Name;
            target.SheetName = this.SheetName;
            target.MappingDirection = this.MappingDirection;
            target.ReferencePointParent = this.ReferencePointParent;
            target.OffsetParent = this.OffsetParent;
            target.ReferencePointConsecutive = this.ReferencePointConsecutive;
            target.OffsetConsecutive = this.OffsetConsecutive;
            target.MaxMatches = this.MaxMatches;
            target.MaxDepth = this.MaxDepth;
            foreach (var property in this.Properties)
                target.Properties.Add(property);
            foreach (var filter in this.Filter)
                target.Filter.Add(cloneFilter(filter));
        }

        /// <summary>
        /// Converts a value into a value a cell can hold: whole numbers become int, taxonomy entries their name,
        /// double, bool and string stay, other values become their text
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The cell value</returns>
        private protected static object ToCellValue(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case double _:
                case int _:
                case bool _:
                case string _:
                    return value;
                case long l:
                    return (int)l;
                case ulong ul:
                    return (int)ul;
                case SimTaxonomyEntryReference reference:
                    return reference.Target?.Name;
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
