namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A warning raised while executing a mapping
    /// </summary>
    public class SimDataMappingWarning
    {
        /// <summary>
        /// The kind of the warning
        /// </summary>
        public SimDataMappingWarningType Type { get; }
        /// <summary>
        /// The rule that caused the warning
        /// </summary>
        public ISimDataMappingRuleBase Rule { get; }
        /// <summary>
        /// The sheet the warning belongs to
        /// </summary>
        public string SheetName { get; }
        /// <summary>
        /// The cell the warning belongs to
        /// </summary>
        public RowColumnIndex Index { get; }

        /// <summary>
        /// Initializes a new instance of the SimDataMappingWarning class
        /// </summary>
        /// <param name="type">The kind of the warning</param>
        /// <param name="rule">The rule that caused the warning</param>
        /// <param name="sheetName">The sheet</param>
        /// <param name="index">The cell</param>
        internal SimDataMappingWarning(SimDataMappingWarningType type, ISimDataMappingRuleBase rule, string sheetName, RowColumnIndex index)
        {
            this.Type = type;
            this.Rule = rule;
            this.SheetName = sheetName;
            this.Index = index;
        }
    }
}
