/*
 * Turns data mapping tools into an XML document and rebuilds them from one. Writing walks each
 * tool and emits its rule tree through the recursive WriteRule, WriteRuleBase and
 * WriteFilterValue, followed by the tool's read rules; components and parameters are stored only
 * as local ids, and the root records the project's global id. Reading loads the document and
 * checks its root, then builds one ReadContext that every recursive ReadRule, ReadChildRules and
 * ReadFilterValue call shares. The context decides whether stored local ids are turned back into
 * objects of the receiving project. Taxonomy entries in filters are found by their keys, and enum
 * values travel as the strings produced by ToString and read back with Enum.Parse.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.DataMapping;
using SIMULTAN.Projects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SIMULTAN.Serializer.DXF
{
    /// <summary>
    /// Writes data mapping tools (<see cref="SimDataMappingTool"/>) into an XML file and reads them back.
    /// Used for the data mapping part of a project and for data mapping tool libraries. Mapped components and the
    /// parameters of read rules are stored by their local id together with the id of the project they belong to
    /// </summary>
    public static class ExcelDxfIO
    {
        #region Names

        /// <summary>
        /// Root element of the document; Write puts the Version and ProjectId attributes on it, and
        /// Read rejects any document whose root has a different name.
        /// </summary>
        private const string RootElement = "DataMappingTools";
        private const string VersionAttribute = "Version";
        private const int Version = 1;
        private const string ProjectIdAttribute = "ProjectId";

        /// <summary>
        /// Names for one tool element and its two child lists: the mapping rule tree and the read
        /// rules.
        /// </summary>
        private const string ToolElement = "Tool";
        private const string IdAttribute = "Id";
        private const string NameAttribute = "Name";
        private const string MacroNameAttribute = "MacroName";
        private const string RulesElement = "Rules";
        private const string ReadRulesElement = "ReadRules";
        private const string ReadRuleElement = "ReadRule";

        /// <summary>
        /// One element name per rule class; WriteRule chooses the name from the runtime type of the
        /// rule, and ReadRule picks the class to create by matching the element's local name.
        /// </summary>
        private const string ComponentRuleElement = "ComponentRule";
        private const string ParameterRuleElement = "ParameterRule";
        private const string InstanceRuleElement = "InstanceRule";
        private const string FaceRuleElement = "FaceRule";
        private const string VolumeRuleElement = "VolumeRule";

        /// <summary>
        /// Attributes shared by every rule kind, written by WriteRuleBase and read by ReadRuleBase,
        /// plus the rule-specific traversal strategy and parameter range.
        /// </summary>
        private const string SheetNameAttribute = "SheetName";
        private const string DirectionAttribute = "Direction";
        private const string ReferencePointParentAttribute = "ReferencePointParent";
        private const string OffsetParentAttribute = "OffsetParent";
        private const string ReferencePointConsecutiveAttribute = "ReferencePointConsecutive";
        private const string OffsetConsecutiveAttribute = "OffsetConsecutive";
        private const string MaxMatchesAttribute = "MaxMatches";
        private const string MaxDepthAttribute = "MaxDepth";
        private const string TraversalStrategyAttribute = "TraversalStrategy";
        private const string ParameterRangeAttribute = "ParameterRange";
        private const string PropertiesAttribute = "Properties";

        /// <summary>
        /// Each filter is stored as a Filter element whose Type attribute says how the remaining
        /// attributes are to be read back.
        /// </summary>
        private const string FilterElement = "Filter";
        private const string PropertyAttribute = "Property";
        private const string TypeAttribute = "Type";
        private const string ValueAttribute = "Value";
        private const string TaxonomyAttribute = "Taxonomy";
        private const string EntryAttribute = "Entry";
        private const string ExtensionAttribute = "Extension";

        /// <summary>
        /// Mapping elements sit under a component rule; ComponentId and ParameterId hold local ids
        /// only, and the project comes from the root's ProjectId.
        /// </summary>
        private const string MappingElement = "Mapping";
        private const string ComponentIdAttribute = "ComponentId";
        private const string ParameterIdAttribute = "ParameterId";
        private const string RangeAttribute = "Range";

        #endregion

        #region Public

        /// <summary>
        /// Writes all data mapping tools of a project into a file (the project's data mapping file, or a library)
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="projectData">The project data holding the tools</param>
        public static void Write(FileInfo file, ProjectData projectData)
        {
            // The project is needed for both the tool collection and the id written into the root.
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            // If the project has no owner, the root stores Guid.Empty as its project id.
            Write(file, projectData.DataMappingTools, projectData.Owner?.GlobalID ?? Guid.Empty);
        }

        /// <summary>
        /// Reads the data mapping file of a project. The tools keep their ids, mappings and read rule parameters are
        /// resolved in the project
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="projectData">The project data receiving the tools</param>
        public static void Read(FileInfo file, ProjectData projectData)
        {
            // Unlike the internal overload, this overload always has a project, so resolving
            // depends only on the ProjectData the target collection reports.
            if (projectData == null)
                throw new ArgumentNullException(nameof(projectData));
            // keepIds is true here, so stored tool ids are restored and the stored project id is
            // not compared against this one.
            Read(file, projectData.DataMappingTools, true, projectData.Owner?.GlobalID ?? Guid.Empty);
        }

        /// <summary>
        /// Imports the tools of a library file into the project. The tools get new ids. Mappings and read rule parameters are
        /// kept only when the library was written by the same project (<see cref="DXFParserInfo.GlobalId"/>)
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="info">The project id and data receiving the tools</param>
        public static void ReadLibrary(FileInfo file, DXFParserInfo info)
        {
            // Fails early on a null info; the file and the collection are checked by the internal
            // Read.
            if (info == null)
                throw new ArgumentNullException(nameof(info));
            // keepIds is false, so ids and mappings are kept only when info.GlobalId equals the
            // ProjectId stored in the file.
            Read(file, info.ProjectData.DataMappingTools, false, info.GlobalId);
        }

        #endregion

        #region Write

        /// <summary>
        /// Writes data mapping tools into a file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="tools">The tools</param>
        /// <param name="projectId">The global id of the project the tools belong to</param>
        internal static void Write(FileInfo file, IEnumerable<SimDataMappingTool> tools, Guid projectId)
        {
            // Both arguments are checked before any XML is built, so a null argument never leaves
            // a partly written file behind.
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (tools == null)
                throw new ArgumentNullException(nameof(tools));

            // The project id becomes a string attribute, and Read parses it back with
            // Guid.TryParse.
            var root = new XElement(RootElement, new XAttribute(VersionAttribute, Version),
                new XAttribute(ProjectIdAttribute, projectId.ToString()));

            // Tools are written in the order the collection enumerates them; Read adds them to the
            // target in the same document order.
            foreach (var tool in tools)
            {
                // Only the local part of the tool id is stored; Read rebuilds the full id from the
                // receiving project's owner. Null names become empty strings because XAttribute
                // cannot hold a null value.
                var element = new XElement(ToolElement,
                    new XAttribute(IdAttribute, tool.Id.LocalId),
                    new XAttribute(NameAttribute, tool.Name ?? string.Empty),
                    new XAttribute(MacroNameAttribute, tool.MacroName ?? string.Empty));

                // Each top-level rule is written with its whole child tree, and then its mapped
                // components are appended under it.
                var rules = new XElement(RulesElement);
                foreach (var rule in tool.Rules)
                {
                    var ruleElement = WriteRule(rule);
                    // Mappings are written as children of the rule element they belong to, so Read
                    // can attach each one to the rule just rebuilt from that element.
                    foreach (var component in tool.Rules.GetMappings(rule))
                        ruleElement.Add(new XElement(MappingElement, new XAttribute(ComponentIdAttribute, component.Id.LocalId)));
                    rules.Add(ruleElement);
                }
                element.Add(rules);

                // A tool with no read rules still gets an empty ReadRules element.
                var readRules = new XElement(ReadRulesElement);
                foreach (var readRule in tool.ReadRules)
                {
                    // The range is stored as four semicolon-separated numbers in the order
                    // RowStart, ColumnStart, RowCount, ColumnCount; for example "0;1;5;2" is read
                    // back as new RowColumnRange(0, 1, 5, 2).
                    var readElement = new XElement(ReadRuleElement,
                        new XAttribute(SheetNameAttribute, readRule.SheetName ?? string.Empty),
                        new XAttribute(RangeAttribute, string.Join(";", readRule.Range.RowStart, readRule.Range.ColumnStart,
                            readRule.Range.RowCount, readRule.Range.ColumnCount)));
                    // A read rule without a parameter gets no ParameterId attribute, and Read then
                    // leaves its Parameter unset.
                    if (readRule.Parameter != null)
                        readElement.Add(new XAttribute(ParameterIdAttribute, readRule.Parameter.Id.LocalId));
                    // Read rules carry no mapping children; the parameter is the only reference
                    // they store.
                    readRules.Add(readElement);
                }
                element.Add(readRules);

                // The tool is attached only after its rules and read rules are complete.
                root.Add(element);
            }

            // XDocument.Save replaces any existing file at that path.
            new XDocument(root).Save(file.FullName);
        }

        /// <summary>
        /// Dispatches on the runtime type of the rule; every kind except parameter rules recurses
        /// into its children through Rules.Select(WriteRule). A rule of any other type throws
        /// NotSupportedException.
        /// </summary>
        private static XElement WriteRule(ISimDataMappingRuleBase rule)
        {
            switch (rule)
            {
                case SimDataMappingRuleComponent component:
                    // The generic arguments pick the property and filter-property enums for this
                    // rule kind; the traversal strategy is written as its enum name.
                    var componentElement = WriteRuleBase<SimDataMappingComponentMappingProperties, SimDataMappingComponentFilterProperties>(ComponentRuleElement, component, component.Properties, component.Filter);
                    componentElement.Add(new XAttribute(TraversalStrategyAttribute, component.TraversalStrategy));
                    // The nested Rules element holds the child rules written recursively;
                    // ReadChildRules reads it back.
                    componentElement.Add(new XElement(RulesElement, component.Rules.Select(WriteRule)));
                    return componentElement;
                case SimDataMappingRuleParameter parameter:
                    var parameterElement = WriteRuleBase<SimDataMappingParameterMappingProperties, SimDataMappingParameterFilterProperties>(ParameterRuleElement, parameter, parameter.Properties, parameter.Filter);
                    // Parameter rules are leaves: they have a parameter range but no Rules child.
                    parameterElement.Add(new XAttribute(ParameterRangeAttribute, parameter.ParameterRange));
                    return parameterElement;
                case SimDataMappingRuleInstance instance:
                    var instanceElement = WriteRuleBase<SimDataMappingInstanceMappingProperties, SimDataMappingInstanceFilterProperties>(InstanceRuleElement, instance, instance.Properties, instance.Filter);
                    // Instance, face and volume rules each nest their child rules the same way as
                    // component rules.
                    instanceElement.Add(new XElement(RulesElement, instance.Rules.Select(WriteRule)));
                    return instanceElement;
                case SimDataMappingRuleFace face:
                    var faceElement = WriteRuleBase<SimDataMappingFaceMappingProperties, SimDataMappingFaceFilterProperties>(FaceRuleElement, face, face.Properties, face.Filter);
                    faceElement.Add(new XElement(RulesElement, face.Rules.Select(WriteRule)));
                    return faceElement;
                case SimDataMappingRuleVolume volume:
                    var volumeElement = WriteRuleBase<SimDataMappingVolumeMappingProperties, SimDataMappingVolumeFilterProperties>(VolumeRuleElement, volume, volume.Properties, volume.Filter);
                    volumeElement.Add(new XElement(RulesElement, volume.Rules.Select(WriteRule)));
                    return volumeElement;
                default:
                    throw new NotSupportedException("Unsupported rule type");
            }
        }

        /// <summary>
        /// Writes the attributes that all rule kinds share, together with the rule's filters.
        /// properties is joined with ";" so a rule with properties A and B stores "A;B", which
        /// ReadRuleBase splits again.
        /// </summary>
        private static XElement WriteRuleBase<TProperty, TFilterProperty>(string elementName, ISimDataMappingRuleBase rule,
            IEnumerable<TProperty> properties, IEnumerable<SimDataMappingFilterBase<TFilterProperty>> filters)
        {
            // Reference points and the direction are written as enum names; offsets go through
            // WriteIndex so they can be read back in a fixed "row;column" form.
            var element = new XElement(elementName,
                new XAttribute(NameAttribute, rule.Name ?? string.Empty),
                new XAttribute(SheetNameAttribute, rule.SheetName ?? string.Empty),
                new XAttribute(DirectionAttribute, rule.MappingDirection),
                new XAttribute(ReferencePointParentAttribute, rule.ReferencePointParent),
                new XAttribute(OffsetParentAttribute, WriteIndex(rule.OffsetParent)),
                new XAttribute(ReferencePointConsecutiveAttribute, rule.ReferencePointConsecutive),
                new XAttribute(OffsetConsecutiveAttribute, WriteIndex(rule.OffsetConsecutive)),
                new XAttribute(MaxMatchesAttribute, rule.MaxMatches),
                new XAttribute(MaxDepthAttribute, rule.MaxDepth),
                new XAttribute(PropertiesAttribute, string.Join(";", properties)));

            // Each filter becomes one Filter element holding the filter property name, a Type tag
            // and the type-specific value attributes.
            foreach (var filter in filters)
            {
                var filterElement = new XElement(FilterElement, new XAttribute(PropertyAttribute, filter.Property));
                WriteFilterValue(filterElement, filter.Value);
                element.Add(filterElement);
            }

            return element;
        }

        /// <summary>
        /// The case order matters: null must be handled first, because a null value matches no type
        /// pattern and would otherwise reach the default and throw NotSupportedException.
        /// </summary>
        private static void WriteFilterValue(XElement element, object value)
        {
            switch (value)
            {
                case null:
                    element.Add(new XAttribute(TypeAttribute, "Null"));
                    break;
                case Regex regex:
                    // Regex.ToString returns the pattern text, and ReadFilterValue rebuilds the
                    // regex from that text with new Regex(value).
                    element.Add(new XAttribute(TypeAttribute, "Regex"), new XAttribute(ValueAttribute, regex.ToString()));
                    break;
                case SimSlot slot:
                    // A slot stores its extension plus the key of its base taxonomy entry; if the
                    // slot has no base target, WriteEntry writes no Taxonomy or Entry attributes.
                    element.Add(new XAttribute(TypeAttribute, "Slot"), new XAttribute(ExtensionAttribute, slot.SlotExtension ?? string.Empty));
                    WriteEntry(element, slot.SlotBase?.Target);
                    break;
                case SimTaxonomyEntryReference reference:
                    element.Add(new XAttribute(TypeAttribute, "TaxonomyEntry"));
                    WriteEntry(element, reference.Target);
                    break;
                case bool b:
                    // Booleans and integers are formatted by XAttribute, and Read parses them with
                    // bool.Parse and with int.Parse using the invariant culture.
                    element.Add(new XAttribute(TypeAttribute, "Bool"), new XAttribute(ValueAttribute, b));
                    break;
                case int i:
                    element.Add(new XAttribute(TypeAttribute, "Int"), new XAttribute(ValueAttribute, i));
                    break;
                case string s:
                    element.Add(new XAttribute(TypeAttribute, "String"), new XAttribute(ValueAttribute, s));
                    break;
                case Enum e:
                    // The Type tag is the enum's type name, so Read can only restore enum types
                    // that are listed in filterEnumTypes.
                    element.Add(new XAttribute(TypeAttribute, e.GetType().Name), new XAttribute(ValueAttribute, e.ToString()));
                    break;
                default:
                    throw new NotSupportedException("Unsupported filter value");
            }
        }

        /// <summary>
        /// Stores the entry by its taxonomy key and entry key, which FindEntry uses to look it up
        /// again; a null entry adds nothing.
        /// </summary>
        private static void WriteEntry(XElement element, SimTaxonomyEntry entry)
        {
            if (entry != null)
                element.Add(new XAttribute(TaxonomyAttribute, entry.Taxonomy?.Key ?? string.Empty), new XAttribute(EntryAttribute, entry.Key));
        }

        /// <summary>
        /// Formats an index as "row;column" with the invariant culture, so row 2, column 3 becomes
        /// "2;3"; ParseIndex reverses this.
        /// </summary>
        private static string WriteIndex(RowColumnIndex index)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0};{1}", index.Row, index.Column);
        }

        #endregion

        #region Read

        /// <summary>
        /// The types of the enumerations used as filter values, by name
        /// </summary>
        private static readonly Dictionary<string, Type> filterEnumTypes = new Dictionary<string, Type>
        {
            { nameof(SimInstanceType), typeof(SimInstanceType) },
            { nameof(SimInfoFlow), typeof(SimInfoFlow) },
            { nameof(SimCategory), typeof(SimCategory) },
            { nameof(SimDataMappingFaceType), typeof(SimDataMappingFaceType) },
        };

        /// <summary>
        /// Holds the state shared by every recursive read call: the receiving project, which may be
        /// null, and whether stored local ids should be resolved in it.
        /// </summary>
        private class ReadContext
        {
            public ProjectData ProjectData;
            public bool ResolveIds;
        }

        /// <summary>
        /// Reads data mapping tools from a file and adds them to a collection
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="target">The collection receiving the tools</param>
        /// <param name="keepIds">When True, the tools keep their stored ids and mappings are always resolved (project file)</param>
        /// <param name="projectId">The global id of the project reading the file. Mappings and read rule parameters are
        /// resolved when the file was written by this project</param>
        internal static void Read(FileInfo file, SimDataMappingToolCollection target, bool keepIds, Guid projectId)
        {
            // A null argument throws before the file is opened.
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // XDocument.Load throws on a missing file or malformed XML; any other root element
            // name gives a FormatException.
            var root = XDocument.Load(file.FullName).Root;
            if (root == null || root.Name != RootElement)
                throw new FormatException("The file is not a data mapping file");

            // A missing or unparsable ProjectId does not throw; the value from TryParse matters
            // only in the comparison below.
            Guid.TryParse((string)root.Attribute(ProjectIdAttribute), out var fileProjectId);
            // ResolveIds is false whenever there is no project, and otherwise true either for the
            // project's own file or for a library written by the same project. For a library from
            // another project, mappings are dropped and read-rule parameters stay null.
            var context = new ReadContext
            {
                ProjectData = target.ProjectData,
                ResolveIds = target.ProjectData != null && (keepIds || fileProjectId == projectId),
            };

            // Tools are rebuilt one at a time, and each is added to the target only after its
            // rules and read rules have been read.
            foreach (var element in root.Elements(ToolElement))
            {
                // A missing Name attribute gives a null name, while a missing MacroName becomes an
                // empty string.
                var tool = new SimDataMappingTool((string)element.Attribute(NameAttribute))
                {
                    MacroName = (string)element.Attribute(MacroNameAttribute) ?? string.Empty,
                };
                // The stored id is applied only when keeping ids with a known project; the cast to
                // long throws if the Id attribute is missing.
                if (keepIds && target.ProjectData != null)
                    tool.Id = new SimId(target.ProjectData.Owner, (long)element.Attribute(IdAttribute));

                // Only ComponentRule elements are taken from the top-level rules list, and each is
                // cast to the component rule class.
                var rules = element.Element(RulesElement);
                if (rules != null)
                {
                    foreach (var ruleElement in rules.Elements(ComponentRuleElement))
                    {
                        // The rule is added to the tool before its mappings are attached, and the
                        // mappings then refer to this instance.
                        var rule = (SimDataMappingRuleComponent)ReadRule(ruleElement, context);
                        tool.Rules.Add(rule);
                        foreach (var mapping in ruleElement.Elements(MappingElement))
                        {
                            // Resolve returns null when ids are not being resolved, and the null
                            // check skips those mappings, as it does for a component id that
                            // GetById does not find.
                            var component = Resolve<SimComponent>((long)mapping.Attribute(ComponentIdAttribute), context);
                            if (component != null)
                                tool.Rules.AddMapping(rule, component);
                        }
                    }
                }

                var readRules = element.Element(ReadRulesElement);
                if (readRules != null)
                {
                    foreach (var readElement in readRules.Elements(ReadRuleElement))
                    {
                        // Splits the stored "RowStart;ColumnStart;RowCount;ColumnCount" text; a
                        // missing Range attribute, a non-integer part or fewer than four parts
                        // throws.
                        var range = ((string)readElement.Attribute(RangeAttribute)).Split(';')
                            .Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                        var readRule = new SimDataMappingReadRule
                        {
                            SheetName = (string)readElement.Attribute(SheetNameAttribute) ?? string.Empty,
                            Range = new RowColumnRange(range[0], range[1], range[2], range[3]),
                        };
                        // The attribute is optional; when it is present but the context does not
                        // resolve ids, Parameter is set to null.
                        var parameterId = readElement.Attribute(ParameterIdAttribute);
                        if (parameterId != null)
                            readRule.Parameter = Resolve<SimBaseParameter>((long)parameterId, context);
                        tool.ReadRules.Add(readRule);
                    }
                }

                // Adding the finished tool is the last step, so a failure while reading a tool
                // leaves that tool out of the target.
                target.Add(tool);
            }
        }

        /// <summary>
        /// Rebuilds the full id from the receiving project's owner and the stored local id, then
        /// asks the project's id generator for an object of type T.
        /// </summary>
        private static T Resolve<T>(long localId, ReadContext context) where T : SimObjectNew
        {
            if (!context.ResolveIds)
                return null;
            return context.ProjectData.IdGenerator.GetById<T>(new SimId(context.ProjectData.Owner, localId));
        }

        /// <summary>
        /// Creates the rule class that matches the element name, passes the sheet name to its
        /// constructor, fills the shared attributes through ReadRuleBase, and for nesting kinds
        /// recurses into the children.
        /// </summary>
        private static ISimDataMappingRuleBase ReadRule(XElement element, ReadContext context)
        {
            string sheetName = (string)element.Attribute(SheetNameAttribute) ?? string.Empty;
            var name = element.Name.LocalName;

            if (name == ComponentRuleElement)
            {
                // The traversal strategy is parsed inside the object initializer, so a missing or
                // unknown value throws before the shared attributes are read.
                var rule = new SimDataMappingRuleComponent(sheetName)
                {
                    TraversalStrategy = ParseEnum<SimDataMappingRuleTraversalStrategy>((string)element.Attribute(TraversalStrategyAttribute)),
                };
                // The lambda wraps a parsed filter property and value in this rule kind's filter
                // class.
                ReadRuleBase<SimDataMappingComponentMappingProperties, SimDataMappingComponentFilterProperties, SimDataMappingFilterComponent>(element, rule, rule.Properties, rule.Filter,
                    (p, v) => new SimDataMappingFilterComponent(p, v), context);
                // Each child is cast to the child interface of the parent kind, and a child rule
                // kind that is not allowed under this parent throws InvalidCastException.
                foreach (var child in ReadChildRules(element, context))
                    rule.Rules.Add((ISimDataMappingComponentRuleChild)child);
                return rule;
            }
            else if (name == ParameterRuleElement)
            {
                // The parameter range is parsed from its enum name; parameter rules have no child
                // rules to read.
                var rule = new SimDataMappingRuleParameter(sheetName)
                {
                    ParameterRange = ParseEnum<SimDataMappingParameterRange>((string)element.Attribute(ParameterRangeAttribute)),
                };
                ReadRuleBase<SimDataMappingParameterMappingProperties, SimDataMappingParameterFilterProperties, SimDataMappingFilterParameter>(element, rule, rule.Properties, rule.Filter,
                    (p, v) => new SimDataMappingFilterParameter(p, v), context);
                return rule;
            }
            else if (name == InstanceRuleElement)
            {
                var rule = new SimDataMappingRuleInstance(sheetName);
                ReadRuleBase<SimDataMappingInstanceMappingProperties, SimDataMappingInstanceFilterProperties, SimDataMappingFilterInstance>(element, rule, rule.Properties, rule.Filter,
                    (p, v) => new SimDataMappingFilterInstance(p, v), context);
                foreach (var child in ReadChildRules(element, context))
                    rule.Rules.Add((ISimDataMappingInstanceRuleChild)child);
                return rule;
            }
            else if (name == FaceRuleElement)
            {
                var rule = new SimDataMappingRuleFace(sheetName);
                ReadRuleBase<SimDataMappingFaceMappingProperties, SimDataMappingFaceFilterProperties, SimDataMappingFilterFace>(element, rule, rule.Properties, rule.Filter,
                    (p, v) => new SimDataMappingFilterFace(p, v), context);
                foreach (var child in ReadChildRules(element, context))
                    rule.Rules.Add((ISimDataMappingFaceRuleChild)child);
                return rule;
            }
            else if (name == VolumeRuleElement)
            {
                var rule = new SimDataMappingRuleVolume(sheetName);
                ReadRuleBase<SimDataMappingVolumeMappingProperties, SimDataMappingVolumeFilterProperties, SimDataMappingFilterVolume>(element, rule, rule.Properties, rule.Filter,
                    (p, v) => new SimDataMappingFilterVolume(p, v), context);
                foreach (var child in ReadChildRules(element, context))
                    rule.Rules.Add((ISimDataMappingVolumeRuleChild)child);
                return rule;
            }

            // Any element under a Rules list that is not one of the five rule names ends the whole
            // read with a FormatException.
            throw new FormatException("Unknown rule element " + name);
        }

        /// <summary>
        /// Reads every child element of the nested Rules element as a rule. ToList runs the
        /// recursion right away, and a missing Rules element yields an empty sequence.
        /// </summary>
        private static IEnumerable<ISimDataMappingRuleBase> ReadChildRules(XElement element, ReadContext context)
        {
            var rules = element.Element(RulesElement);
            if (rules == null)
                return Enumerable.Empty<ISimDataMappingRuleBase>();
            return rules.Elements().Select(x => ReadRule(x, context)).ToList();
        }

        /// <summary>
        /// Fills the attributes shared by all rule kinds and adds the parsed properties and filters
        /// to the rule's own collections. createFilter builds the filter object for the specific
        /// kind.
        /// </summary>
        private static void ReadRuleBase<TProperty, TFilterProperty, TFilter>(XElement element, ISimDataMappingRuleBase rule,
            ICollection<TProperty> properties, ICollection<TFilter> filters, Func<TFilterProperty, object, TFilter> createFilter,
            ReadContext context)
            where TProperty : struct
            where TFilterProperty : struct
        {
            // Each ParseEnum, ParseIndex and int cast below throws if its attribute is missing, so
            // every shared attribute that WriteRuleBase writes is required here.
            rule.Name = (string)element.Attribute(NameAttribute) ?? string.Empty;
            rule.MappingDirection = ParseEnum<SimDataMappingDirection>((string)element.Attribute(DirectionAttribute));
            rule.ReferencePointParent = ParseEnum<SimDataMappingReferencePoint>((string)element.Attribute(ReferencePointParentAttribute));
            rule.OffsetParent = ParseIndex((string)element.Attribute(OffsetParentAttribute));
            rule.ReferencePointConsecutive = ParseEnum<SimDataMappingReferencePoint>((string)element.Attribute(ReferencePointConsecutiveAttribute));
            rule.OffsetConsecutive = ParseIndex((string)element.Attribute(OffsetConsecutiveAttribute));
            rule.MaxMatches = (int)element.Attribute(MaxMatchesAttribute);
            rule.MaxDepth = (int)element.Attribute(MaxDepthAttribute);

            // An empty or missing Properties attribute means no properties; otherwise "A;B" adds A
            // and then B.
            var propertyText = (string)element.Attribute(PropertiesAttribute);
            if (!string.IsNullOrEmpty(propertyText))
                foreach (var property in propertyText.Split(';'))
                    properties.Add(ParseEnum<TProperty>(property));

            // The filter property is parsed from its name, and the value is parsed according to
            // the filter element's Type tag.
            foreach (var filterElement in element.Elements(FilterElement))
                filters.Add(createFilter(ParseEnum<TFilterProperty>((string)filterElement.Attribute(PropertyAttribute)), ReadFilterValue(filterElement, context)));
        }

        /// <summary>
        /// Turns a Filter element back into the value object that WriteFilterValue wrote. A missing
        /// Type attribute falls through to the dictionary lookup with a null key, which throws.
        /// </summary>
        private static object ReadFilterValue(XElement element, ReadContext context)
        {
            var type = (string)element.Attribute(TypeAttribute);
            var value = (string)element.Attribute(ValueAttribute);

            switch (type)
            {
                case "Null":
                    return null;
                case "Regex":
                    // The regex is rebuilt from its pattern text alone.
                    return new Regex(value);
                case "Slot":
                    // Slot and taxonomy-entry values are looked up by key in the receiving project
                    // even when ResolveIds is false; if the entry is not found, the filter value
                    // becomes null.
                    var slotEntry = FindEntry(element, context);
                    return slotEntry == null ? null : (object)new SimSlot(slotEntry, (string)element.Attribute(ExtensionAttribute) ?? string.Empty);
                case "TaxonomyEntry":
                    var entry = FindEntry(element, context);
                    return entry == null ? null : new SimTaxonomyEntryReference(entry);
                case "Bool":
                    return bool.Parse(value);
                case "Int":
                    return int.Parse(value, CultureInfo.InvariantCulture);
                case "String":
                    return value;
                default:
                    // Any other Type tag must be one of the enum type names in filterEnumTypes,
                    // and Enum.Parse throws for a value name that type does not define.
                    if (filterEnumTypes.TryGetValue(type, out var enumType))
                        return Enum.Parse(enumType, value);
                    throw new FormatException("Unknown filter value type " + type);
            }
        }

        /// <summary>
        /// The null-conditional operators give null when there is no project data or the taxonomy
        /// lookup returns null.
        /// </summary>
        private static SimTaxonomyEntry FindEntry(XElement element, ReadContext context)
        {
            var taxonomy = context.ProjectData?.Taxonomies.GetTaxonomyByKey((string)element.Attribute(TaxonomyAttribute));
            return taxonomy?.GetTaxonomyEntryByKey((string)element.Attribute(EntryAttribute));
        }

        /// <summary>
        /// Parses an enum name with case-sensitive matching; a null text throws
        /// ArgumentNullException and an unknown name throws ArgumentException.
        /// </summary>
        private static T ParseEnum<T>(string text) where T : struct
        {
            return (T)Enum.Parse(typeof(T), text);
        }

        /// <summary>
        /// Reads the "row;column" form written by WriteIndex, so "2;3" becomes row 2, column 3. A
        /// null text or fewer than two parts throws.
        /// </summary>
        private static RowColumnIndex ParseIndex(string text)
        {
            var parts = text.Split(';');
            return new RowColumnIndex(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
