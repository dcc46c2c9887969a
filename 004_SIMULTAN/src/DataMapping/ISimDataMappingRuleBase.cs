using System.ComponentModel;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A mapping rule: finds objects starting from a root object, writes their properties into a sheet and executes its
    /// child rules for each of them
    /// </summary>
    public interface ISimDataMappingRuleBase : INotifyPropertyChanged
    {
        /// <summary>
        /// The name of the rule
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// The sheet the rule writes to
        /// </summary>
        string SheetName { get; set; }
        /// <summary>
        /// The direction in which the properties of a matched object are written
        /// </summary>
        SimDataMappingDirection MappingDirection { get; set; }
        /// <summary>
        /// The corner of the parent's block (its properties and the preceding sibling rules) at which this rule starts
        /// </summary>
        SimDataMappingReferencePoint ReferencePointParent { get; set; }
        /// <summary>
        /// The offset added to the parent reference point
        /// </summary>
        RowColumnIndex OffsetParent { get; set; }
        /// <summary>
        /// The corner of the block of a matched object at which the block of the next matched object starts
        /// </summary>
        SimDataMappingReferencePoint ReferencePointConsecutive { get; set; }
        /// <summary>
        /// The offset added to the consecutive reference point
        /// </summary>
        RowColumnIndex OffsetConsecutive { get; set; }
        /// <summary>
        /// The maximum number of matched objects
        /// </summary>
        int MaxMatches { get; set; }
        /// <summary>
        /// The maximum depth of the traversal (subcomponent levels below the starting component)
        /// </summary>
        int MaxDepth { get; set; }
        /// <summary>
        /// The tool the rule belongs to (through its parent rules), null when it is not part of a tool
        /// </summary>
        SimDataMappingTool Tool { get; }

        /// <summary>
        /// Executes the rule on a root object. The rule starts at the current position of the traversal state plus
        /// <see cref="OffsetParent"/> and stores the cells it wrote in the state
        /// </summary>
        /// <param name="rootObject">The object to start from (a component, instance, face or volume)</param>
        /// <param name="state">The traversal state</param>
        /// <param name="data">Receives the mapped data</param>
        void Execute(object rootObject, SimTraversalState state, SimMappedData data);
    }

    /// <summary>
    /// Rules that can be children of a <see cref="SimDataMappingRuleComponent"/>
    /// </summary>
    public interface ISimDataMappingComponentRuleChild : ISimDataMappingRuleBase { }
    /// <summary>
    /// Rules that can be children of a <see cref="SimDataMappingRuleInstance"/>
    /// </summary>
    public interface ISimDataMappingInstanceRuleChild : ISimDataMappingRuleBase { }
    /// <summary>
    /// Rules that can be children of a <see cref="SimDataMappingRuleFace"/>
    /// </summary>
    public interface ISimDataMappingFaceRuleChild : ISimDataMappingRuleBase { }
    /// <summary>
    /// Rules that can be children of a <see cref="SimDataMappingRuleVolume"/>
    /// </summary>
    public interface ISimDataMappingVolumeRuleChild : ISimDataMappingRuleBase { }

    /// <summary>
    /// Gives the collections of rules access to the owner of a rule
    /// </summary>
    internal interface ISimDataMappingRuleOwner
    {
        /// <summary>
        /// The rule this rule is a child of, null for the root rules of a tool
        /// </summary>
        ISimDataMappingRuleBase Parent { get; set; }
        /// <summary>
        /// The tool, for root rules
        /// </summary>
        SimDataMappingTool RootTool { get; set; }
        /// <summary>
        /// Creates a copy of the rule and its child rules
        /// </summary>
        /// <returns>The copy</returns>
        ISimDataMappingRuleBase CloneRule();
    }
}
