/*
 * Converts a tree of components to XML and back, including parameters, calculations, child and
 * referenced components, assets, access entries and instances. Writing recurses through
 * WriteComponent, stores every link between objects as a local id and every taxonomy entry as a
 * pair of taxonomy key and entry key. Reading recurses through ReadComponent and ReadParameter.
 * These register each object under its file id in a shared ReadContext and queue calculation
 * bindings and component references. Read resolves those queues only after all roots are read, so
 * a link may point forward or into another subtree. The keepIds flag decides whether objects take
 * the stored ids, and whether assets, instances and value sources, which depend on other project
 * data, are read at all.
 */
using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using static SIMULTAN.Serializer.XmlFiles;

namespace SIMULTAN.Serializer.Components
{
    /// <summary>
    /// Writes components (with their parameters, calculations, children, references, rights and instances) into XML and
    /// reads them back. Used for the component part of the project file and for component libraries.
    /// Taxonomy entries are stored by the keys of their taxonomy and entry
    /// </summary>
    public static class ComponentSerializer
    {
        #region Names

        /// <summary>
        /// Root element name and format version. Write stamps the version on the root, and Read
        /// hands both to XmlFiles.CheckRoot together with the message for a file without
        /// components.
        /// </summary>
        private const string RootElement = "Components";
        private const int Version = 1;

        /// <summary>
        /// The element and attribute names below are used by both the writer and the reader, so
        /// renaming one changes the file format. Files written with the old name can then no longer
        /// be read.
        /// </summary>
        private const string ComponentElement = "Component";
        private const string IdAttribute = "Id";
        private const string NameAttribute = "Name";
        private const string DescriptionAttribute = "Description";
        private const string InstanceTypeAttribute = "InstanceType";
        private const string VisibilityAttribute = "Visibility";
        private const string SortingAttribute = "Sorting";
        private const string ColorAttribute = "Color";
        private const string GeneratedAttribute = "Generated";

        private const string SlotElement = "Slot";
        private const string ExtensionAttribute = "Extension";
        private const string TaxonomyAttribute = "Taxonomy";
        private const string EntryAttribute = "Entry";

        private const string AccessElement = "Access";
        private const string RoleAttribute = "Role";
        private const string PrivilegeAttribute = "Privilege";
        private const string LastWriteAttribute = "LastWrite";
        private const string LastSupervizeAttribute = "LastSupervize";
        private const string LastReleaseAttribute = "LastRelease";

        private const string ParameterElement = "Parameter";
        private const string TypeAttribute = "Type";
        private const string CategoryAttribute = "Category";
        private const string PropagationAttribute = "Propagation";
        private const string InstancePropagationAttribute = "InstancePropagation";
        private const string OperationsAttribute = "Operations";
        private const string ValueAttribute = "Value";
        private const string UnitAttribute = "Unit";
        private const string MinAttribute = "Min";
        private const string MaxAttribute = "Max";
        /// <summary>
        /// The enum parent and enum value are nested elements rather than attributes, because each
        /// carries both a taxonomy key and an entry key, written by WriteEntry.
        /// </summary>
        private const string ParentElement = "EnumParent";
        private const string EnumValueElement = "EnumValue";
        private const string NameEntryElement = "NameEntry";

        private const string CalculationElement = "Calculation";
        private const string ExpressionAttribute = "Expression";
        private const string MultiValueAttribute = "MultiValue";
        private const string InputElement = "Input";
        private const string ReturnElement = "Return";
        private const string SymbolAttribute = "Symbol";
        /// <summary>
        /// In calculation bindings and in instance values, this attribute holds the local id of a
        /// parameter, not its name.
        /// </summary>
        private const string ParameterAttribute = "Parameter";

        private const string ChildElement = "Child";
        private const string ReferenceElement = "Reference";
        private const string TargetAttribute = "Target";

        private const string AssetElement = "Asset";
        private const string ResourceAttribute = "Resource";
        private const string ContainedObjectAttribute = "ContainedObject";

        private const string InstanceElement = "Instance";
        private const string PropagateAttribute = "Propagate";
        private const string GeometryPlacementElement = "GeometryPlacement";
        private const string FileAttribute = "File";
        private const string GeometryAttribute = "Geometry";
        private const string InstanceValueElement = "InstanceValue";
        private const string NetworkPlacementElement = "NetworkPlacement";
        private const string SimNetworkPlacementElement = "SimNetworkPlacement";
        private const string ElementAttribute = "Element";

        private const string ValueSourceElement = "ValueSource";
        private const string FieldAttribute = "Field";
        private const string RowAttribute = "Row";
        private const string ColumnAttribute = "Column";
        private const string GraphAttribute = "Graph";
        private const string XAttributeName = "X";
        private const string YAttributeName = "Y";
        private const string ZAttributeName = "Z";
        /// <summary>
        /// Values of the Type attribute of a ValueSource element. ReadValueSource compares them
        /// exactly. Except for Geometry, it also requires the referenced value field to have the
        /// matching type.
        /// </summary>
        private const string BigTableSource = "BigTable";
        private const string FunctionSource = "Function";
        private const string Field3DSource = "Field3D";
        private const string GeometrySource = "Geometry";
        private const string PropertyAttribute = "Property";
        private const string FilterTagElement = "FilterTag";

        /// <summary>
        /// Values of the Type attribute of a Parameter element. The switch in ReadParameter matches
        /// them case-sensitively, and any other text raises a FormatException there.
        /// </summary>
        private const string DoubleType = "Double";
        private const string IntegerType = "Integer";
        private const string StringType = "String";
        private const string BoolType = "Bool";
        private const string EnumType = "Enum";

        #endregion

        #region Write

        /// <summary>
        /// Writes components into a file
        /// </summary>
        /// <param name="file">The file, an existing file is overwritten</param>
        /// <param name="components">The (root) components to write. Their children are written with them</param>
        public static void Write(FileInfo file, IEnumerable<SimComponent> components)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            // The document holds only the root element built by Write(components); Save replaces
            // any existing file content.
            new XDocument(Write(components)).Save(file.FullName);
        }

        /// <summary>
        /// Writes components into an XML element
        /// </summary>
        /// <param name="components">The (root) components to write. Their children are written with them</param>
        /// <returns>The element</returns>
        public static XElement Write(IEnumerable<SimComponent> components)
        {
            if (components == null)
                throw new ArgumentNullException(nameof(components));

            // Only root components are added here; WriteComponent nests each child inside its own
            // Child element, so the whole tree ends up under this root.
            var root = new XElement(RootElement, new XAttribute(VersionAttribute, Version));
            foreach (var component in components)
                root.Add(WriteComponent(component));
            return root;
        }

        /// <summary>
        /// Returns the keys of the taxonomies whose entries are used by written components
        /// </summary>
        /// <param name="root">The element written by <see cref="Write(IEnumerable{SimComponent})"/></param>
        /// <returns>The taxonomy keys</returns>
        internal static HashSet<string> UsedTaxonomyKeys(XElement root)
        {
            // Collects the Taxonomy attribute of every descendant: slots, name entries, enum
            // parents and values, filter tags, and child and reference slots. An entry without a
            // taxonomy was written with an empty key, so the set can contain an empty string; the
            // Where only drops elements that have no such attribute.
            return new HashSet<string>(root.Descendants().Select(x => (string)x.Attribute(TaxonomyAttribute)).Where(x => x != null));
        }

        private static XElement WriteComponent(SimComponent component)
        {
            // Only the local part of the id is written. The color becomes "A,R,G,B" in invariant
            // culture: alpha 255, red 10, green 20 and blue 30 give "255,10,20,30", which
            // ParseColor reads back in the same order. A null name or description is written as an
            // empty string.
            var element = new XElement(ComponentElement,
                new XAttribute(IdAttribute, component.Id.LocalId),
                new XAttribute(NameAttribute, component.Name ?? string.Empty),
                new XAttribute(DescriptionAttribute, component.Description ?? string.Empty),
                new XAttribute(InstanceTypeAttribute, component.InstanceType),
                new XAttribute(VisibilityAttribute, component.Visibility),
                new XAttribute(SortingAttribute, component.SortingType),
                new XAttribute(ColorAttribute, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}",
                    component.ComponentColor.A, component.ComponentColor.R, component.ComponentColor.G, component.ComponentColor.B)),
                new XAttribute(GeneratedAttribute, component.IsAutomaticallyGenerated));

            foreach (var slot in component.Slots)
                element.Add(WriteEntry(SlotElement, slot.Target));

            // The times are stored as tick counts. ReadComponent restores the same instant, but
            // DateTime.Kind is not written and therefore not kept.
            foreach (var entry in component.AccessLocal)
            {
                element.Add(new XElement(AccessElement,
                    new XAttribute(RoleAttribute, entry.Role),
                    new XAttribute(PrivilegeAttribute, entry.Access),
                    new XAttribute(LastWriteAttribute, entry.LastAccessWrite.Ticks),
                    new XAttribute(LastSupervizeAttribute, entry.LastAccessSupervize.Ticks),
                    new XAttribute(LastReleaseAttribute, entry.LastAccessRelease.Ticks)));
            }

            foreach (var parameter in component.Parameters)
                element.Add(WriteParameter(parameter));

            // Each binding becomes its own Input or Return element, with the parameter given by
            // local id. Read resolves these ids only after the whole file is read.
            foreach (var calculation in component.Calculations)
            {
                var calcElement = new XElement(CalculationElement,
                    new XAttribute(IdAttribute, calculation.Id.LocalId),
                    new XAttribute(NameAttribute, calculation.Name ?? string.Empty),
                    new XAttribute(ExpressionAttribute, calculation.Expression ?? string.Empty),
                    new XAttribute(MultiValueAttribute, calculation.IsMultiValueCalculation));
                foreach (var input in calculation.InputParams)
                    calcElement.Add(WriteBinding(InputElement, input.Key, input.Value));
                foreach (var output in calculation.ReturnParams)
                    calcElement.Add(WriteBinding(ReturnElement, output.Key, output.Value));
                element.Add(calcElement);
            }

            // A child entry is written even when its slot holds no component. The Child element
            // then has only the slot attributes, and ReadComponent gives the entry a null
            // component.
            foreach (var child in component.Components)
            {
                var childElement = WriteSlot(ChildElement, child.Slot);
                if (child.Component != null)
                    childElement.Add(WriteComponent(child.Component));
                element.Add(childElement);
            }

            // Only the target's local id is written, so a reference may point to a component
            // outside the written set. Read sorts out the cases in its reference pass.
            foreach (var reference in component.ReferencedComponents)
            {
                var referenceElement = WriteSlot(ReferenceElement, reference.Slot);
                referenceElement.Add(new XAttribute(TargetAttribute, reference.TargetId.LocalId));
                element.Add(referenceElement);
            }

            foreach (var asset in component.ReferencedAssets)
            {
                // A null contained object id is written as an empty string, so reading returns an
                // empty string rather than null.
                element.Add(new XElement(AssetElement, new XAttribute(ResourceAttribute, asset.ResourceKey),
                    new XAttribute(ContainedObjectAttribute, asset.ContainedObjectId ?? string.Empty)));
            }

            // Placements are grouped by type in three loops. A read-back instance therefore lists
            // geometry placements first, then flow network placements, then SimNetwork placements,
            // whatever their order was before. Placements of any other type are not written.
            foreach (var instance in component.Instances)
            {
                var instanceElement = new XElement(InstanceElement,
                    new XAttribute(IdAttribute, instance.Id.LocalId),
                    new XAttribute(NameAttribute, instance.Name ?? string.Empty),
                    new XAttribute(PropagateAttribute, instance.PropagateParameterChanges));
                foreach (var placement in instance.Placements.OfType<SimInstancePlacementGeometry>())
                {
                    instanceElement.Add(new XElement(GeometryPlacementElement,
                        new XAttribute(FileAttribute, placement.FileId),
                        new XAttribute(GeometryAttribute, placement.GeometryId),
                        new XAttribute(InstanceTypeAttribute, placement.InstanceType)));
                }
                foreach (var placement in instance.Placements.OfType<SimInstancePlacementNetwork>())
                {
                    instanceElement.Add(new XElement(NetworkPlacementElement,
                        new XAttribute(ElementAttribute, placement.NetworkElement.Id.LocalId),
                        new XAttribute(InstanceTypeAttribute, placement.InstanceType)));
                }
                foreach (var placement in instance.Placements.OfType<SimInstancePlacementSimNetwork>())
                {
                    instanceElement.Add(new XElement(SimNetworkPlacementElement,
                        new XAttribute(ElementAttribute, placement.NetworkElement.Id.LocalId),
                        new XAttribute(InstanceTypeAttribute, placement.InstanceType)));
                }
                // Values are keyed by the parameter's local id and turned into text by
                // FormatValue. A taxonomy entry value is thus saved as the entry's key.
                foreach (var value in instance.InstanceParameterValuesPersistent)
                {
                    instanceElement.Add(new XElement(InstanceValueElement,
                        new XAttribute(ParameterAttribute, value.Key.Id.LocalId),
                        new XAttribute(ValueAttribute, FormatValue(value.Value))));
                }
                element.Add(instanceElement);
            }

            return element;
        }

        /// <summary>
        /// Writes one parameter into an XML element (also used by the parameter library file,
        /// <see cref="PADXF.ParameterDxfIO"/>)
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <returns>The element</returns>
        internal static XElement WriteParameter(SimBaseParameter parameter)
        {
            var element = new XElement(ParameterElement,
                new XAttribute(IdAttribute, parameter.Id.LocalId),
                new XAttribute(DescriptionAttribute, parameter.Description ?? string.Empty),
                new XAttribute(CategoryAttribute, parameter.Category),
                new XAttribute(PropagationAttribute, parameter.Propagation),
                new XAttribute(InstancePropagationAttribute, parameter.InstancePropagationMode),
                new XAttribute(OperationsAttribute, parameter.AllowedOperations),
                new XAttribute(GeneratedAttribute, parameter.IsAutomaticallyGenerated));

            // The name is written either as a NameEntry element with taxonomy and entry keys or as
            // a plain Name attribute, never both. ReadParameter looks for the element first.
            if (parameter.NameTaxonomyEntry.HasTaxonomyEntry)
                element.Add(WriteEntry(NameEntryElement, parameter.NameTaxonomyEntry.TaxonomyEntryReference.Target));
            else
                element.Add(new XAttribute(NameAttribute, parameter.NameTaxonomyEntry.Text));

            // WriteValueSource returns null when there is no source it knows, and then no
            // ValueSource element is added.
            var valueSource = WriteValueSource(parameter.ValueSource);
            if (valueSource != null)
                element.Add(valueSource);

            // Numeric values and bounds go through FormatValue, so they use the invariant culture
            // and read back with ParseDouble or int.Parse. A parameter of any type outside these
            // five throws NotSupportedException, after the common attributes were already added to
            // the element.
            switch (parameter)
            {
                case SimDoubleParameter d:
                    element.Add(new XAttribute(TypeAttribute, DoubleType), new XAttribute(ValueAttribute, FormatValue(d.Value)),
                        new XAttribute(UnitAttribute, d.Unit ?? string.Empty),
                        new XAttribute(MinAttribute, FormatValue(d.ValueMin)), new XAttribute(MaxAttribute, FormatValue(d.ValueMax)));
                    break;
                case SimIntegerParameter i:
                    element.Add(new XAttribute(TypeAttribute, IntegerType), new XAttribute(ValueAttribute, FormatValue(i.Value)),
                        new XAttribute(UnitAttribute, i.Unit ?? string.Empty),
                        new XAttribute(MinAttribute, FormatValue(i.ValueMin)), new XAttribute(MaxAttribute, FormatValue(i.ValueMax)));
                    break;
                case SimStringParameter s:
                    element.Add(new XAttribute(TypeAttribute, StringType), new XAttribute(ValueAttribute, s.Value ?? string.Empty));
                    break;
                case SimBoolParameter b:
                    element.Add(new XAttribute(TypeAttribute, BoolType), new XAttribute(ValueAttribute, b.Value));
                    break;
                case SimEnumParameter e:
                    element.Add(new XAttribute(TypeAttribute, EnumType));
                    // The enum parent and current value are written only when their reference
                    // target exists. ReadParameter throws when the parent element is missing or
                    // cannot be resolved.
                    if (e.ParentTaxonomyEntryRef?.Target != null)
                        element.Add(WriteEntry(ParentElement, e.ParentTaxonomyEntryRef.Target));
                    if (e.Value?.Target != null)
                        element.Add(WriteEntry(EnumValueElement, e.Value.Target));
                    break;
                default:
                    throw new NotSupportedException("Unsupported parameter type");
            }
            return element;
        }

        private static XElement WriteValueSource(SimParameterValueSource source)
        {
            // A null source matches no case and falls to default, like an unknown source type.
            switch (source)
            {
                // Field sources store the local id of the value field plus the position in it: row
                // and column for a table, graph name and x/y for a function, x/y/z for a 3D field.
                case SimMultiValueBigTableParameterSource table:
                    return new XElement(ValueSourceElement, new XAttribute(TypeAttribute, BigTableSource),
                        new XAttribute(FieldAttribute, table.ValueField.Id.LocalId),
                        new XAttribute(RowAttribute, table.Row), new XAttribute(ColumnAttribute, table.Column));
                case SimMultiValueFunctionParameterSource function:
                    return new XElement(ValueSourceElement, new XAttribute(TypeAttribute, FunctionSource),
                        new XAttribute(FieldAttribute, function.ValueField.Id.LocalId),
                        new XAttribute(GraphAttribute, function.GraphName ?? string.Empty),
                        new XAttribute(XAttributeName, FormatValue(function.AxisValueX)), new XAttribute(YAttributeName, FormatValue(function.AxisValueY)));
                case SimMultiValueField3DParameterSource field:
                    return new XElement(ValueSourceElement, new XAttribute(TypeAttribute, Field3DSource),
                        new XAttribute(FieldAttribute, field.ValueField.Id.LocalId),
                        new XAttribute(XAttributeName, FormatValue(field.AxisValueX)), new XAttribute(YAttributeName, FormatValue(field.AxisValueY)),
                        new XAttribute(ZAttributeName, FormatValue(field.AxisValueZ)));
                // Geometry sources refer to no value field, only to a property and filter tags.
                // Tags whose reference target is null are skipped.
                case SimGeometryParameterSource geometry:
                    return new XElement(ValueSourceElement, new XAttribute(TypeAttribute, GeometrySource),
                        new XAttribute(PropertyAttribute, geometry.GeometryProperty),
                        geometry.FilterTags.Where(x => x.Target != null).Select(x => WriteEntry(FilterTagElement, x.Target)));
                default:
                    return null;
            }
        }

        /// <summary>
        /// A binding with no parameter still records its symbol. ReadComponent skips such bindings,
        /// but return symbols survive anyway because the read calculation's return dictionary is
        /// pre-filled with every Return symbol.
        /// </summary>
        private static XElement WriteBinding(string elementName, string symbol, SimDoubleParameter parameter)
        {
            var element = new XElement(elementName, new XAttribute(SymbolAttribute, symbol));
            if (parameter != null)
                element.Add(new XAttribute(ParameterAttribute, parameter.Id.LocalId));
            return element;
        }

        private static XElement WriteSlot(string elementName, SimSlot slot)
        {
            // A slot is written as the taxonomy entry of its base plus its extension text; a null
            // extension becomes an empty string.
            var element = WriteEntry(elementName, slot.SlotBase.Target);
            element.Add(new XAttribute(ExtensionAttribute, slot.SlotExtension ?? string.Empty));
            return element;
        }

        private static XElement WriteEntry(string elementName, SimTaxonomyEntry entry)
        {
            // Only keys are stored, not object ids, so FindEntry later looks the entry up by these
            // keys in the taxonomies of the project being read into.
            return new XElement(elementName,
                new XAttribute(TaxonomyAttribute, entry.Taxonomy?.Key ?? string.Empty),
                new XAttribute(EntryAttribute, entry.Key ?? string.Empty));
        }

        private static string FormatValue(object value)
        {
            // IFormattable covers numbers and enums. With the invariant culture, a double 0.5 is
            // written as "0.5" even when the current culture uses a comma. Taxonomy references
            // become their entry key, null becomes an empty string, and anything else, such as a
            // string or a bool, uses ToString.
            if (value is IFormattable formattable)
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            if (value is SimTaxonomyEntryReference reference)
                return reference.Target?.Key ?? string.Empty;
            return value?.ToString() ?? string.Empty;
        }

        #endregion

        #region Read

        /// <summary>
        /// Reads the components of a file and adds them to a collection
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="target">The collection the root components are added to</param>
        /// <param name="keepIds">When True, the objects keep the local ids stored in the file (loading a project).
        /// When False, they get new ids and instances, assets and value sources are left out (importing a library into another project)</param>
        /// <returns>The read root components</returns>
        public static List<SimComponent> Read(FileInfo file, SimComponentCollection target, bool keepIds)
        {
            if (file == null)
                throw new ArgumentNullException(nameof(file));
            // The whole document is loaded into memory, and its root goes to the element overload.
            return Read(XDocument.Load(file.FullName).Root, target, keepIds);
        }

        /// <summary>
        /// Reads components from an XML element and adds them to a collection
        /// </summary>
        /// <param name="root">The element written by <see cref="Write(IEnumerable{SimComponent})"/></param>
        /// <param name="target">The collection the root components are added to</param>
        /// <param name="keepIds">When True, the objects keep the local ids stored in the file (loading a project).
        /// When False, they get new ids and instances, assets and value sources are left out (importing a library into another project)</param>
        /// <returns>The read root components</returns>
        /// <exception cref="FormatException">Thrown when the element holds no components</exception>
        public static List<SimComponent> Read(XElement root, SimComponentCollection target, bool keepIds)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            // The root is checked before any object is created, so an unsuitable element adds
            // nothing to the target.
            XmlFiles.CheckRoot(root, RootElement, Version, "The file contains no components");

            // All four lookups come from the target's project data. When the collection has no
            // project data, each one is null, and taxonomy entries, assets, network elements and
            // value fields then resolve to nothing.
            var context = new ReadContext
            {
                Taxonomies = target.ProjectData?.Taxonomies,
                IdGenerator = target.ProjectData?.IdGenerator,
                Assets = target.ProjectData?.AssetManager,
                Owner = target.ProjectData?.Owner,
                KeepIds = keepIds,
            };

            // Each root is read recursively. Every nested component and parameter is registered in
            // the context under its id as written in the file.
            var components = root.Elements(ComponentElement).Select(x => ReadComponent(x, context)).ToList();

            // Bindings and references point to objects anywhere in the file: resolve them once everything exists
            foreach (var binding in context.Bindings)
            {
                // A parameter id that is not in the file, or that belongs to a parameter that is
                // not a double parameter, binds the symbol to null.
                context.Parameters.TryGetValue(binding.parameterId, out var parameter);
                var collection = binding.isInput ? binding.calculation.InputParams : binding.calculation.ReturnParams;
                collection[binding.symbol] = parameter as SimDoubleParameter;
            }

            // The roots join the target before the reference pass, so references are added to
            // components that already belong to the collection.
            foreach (var component in components)
                target.Add(component);

            // Example with target id 12: if 12 was read from this file, the reference gets that
            // component directly. If it was not, and keepIds is set, it gets SimId(owner, 12), a
            // component elsewhere in the project. Otherwise, or when the target is 0, only the
            // slot is kept.
            foreach (var reference in context.References)
            {
                if (context.Components.TryGetValue(reference.targetId, out var referenced))
                    reference.owner.ReferencedComponents.Add(new SimComponentReference(reference.slot, referenced));
                else if (keepIds && reference.targetId != 0)
                {
                    var id = new SimId(context.Owner, reference.targetId);
                    reference.owner.ReferencedComponents.Add(new SimComponentReference(reference.slot, id));
                }
                else
                    reference.owner.ReferencedComponents.Add(new SimComponentReference(reference.slot));
            }

            return components;
        }

        /// <summary>
        /// Holds the lookup services, the mode flag, and the tables that the readers fill and Read
        /// consumes. The keys are ids as written in the file, not the ids the objects end up with,
        /// so resolution also works when KeepIds is false.
        /// </summary>
        private class ReadContext
        {
            public SimTaxonomyCollection Taxonomies;
            public SimIdGenerator IdGenerator;
            public AssetManager Assets;
            public IReferenceLocation Owner;
            public bool KeepIds;
            public Dictionary<long, SimBaseParameter> Parameters = new Dictionary<long, SimBaseParameter>();
            public Dictionary<long, SimComponent> Components = new Dictionary<long, SimComponent>();
            /// <summary>
            /// Bindings and references are queued rather than resolved at once, because their
            /// targets may be read later in the file.
            /// </summary>
            public List<(SimCalculation calculation, string symbol, long parameterId, bool isInput)> Bindings =
                new List<(SimCalculation, string, long, bool)>();
            public List<(SimComponent owner, SimSlot slot, long targetId)> References = new List<(SimComponent, SimSlot, long)>();
        }

        private static SimComponent ReadComponent(XElement element, ReadContext context)
        {
            // The explicit XAttribute casts to long and bool throw when the attribute is missing,
            // whereas the cast to string yields null. Each tick count becomes a DateTime again.
            var access = element.Elements(AccessElement).Select(x =>
            {
                var entry = new SimAccessProfileEntry(ParseEnum<SimUserRole>(x, RoleAttribute), ParseEnum<SimComponentAccessPrivilege>(x, PrivilegeAttribute));
                entry.LastAccessWrite = new DateTime((long)x.Attribute(LastWriteAttribute));
                entry.LastAccessSupervize = new DateTime((long)x.Attribute(LastSupervizeAttribute));
                entry.LastAccessRelease = new DateTime((long)x.Attribute(LastReleaseAttribute));
                return entry;
            }).ToList();

            // Each enum attribute must hold a member name of its enum, or ParseEnum throws.
            // ParseColor expects the four-part text produced by WriteComponent.
            var component = new SimComponent
            {
                Name = (string)element.Attribute(NameAttribute),
                Description = (string)element.Attribute(DescriptionAttribute),
                InstanceType = ParseEnum<SimInstanceType>(element, InstanceTypeAttribute),
                Visibility = ParseEnum<SimComponentVisibility>(element, VisibilityAttribute),
                SortingType = ParseEnum<SimComponentContentSorting>(element, SortingAttribute),
                ComponentColor = ParseColor((string)element.Attribute(ColorAttribute)),
                IsAutomaticallyGenerated = (bool)element.Attribute(GeneratedAttribute),
                AccessLocal = new SimAccessProfile(access),
            };
            // The file id is always read. Only with KeepIds does it become the component's id, but
            // the component is registered under it in both modes.
            long id = (long)element.Attribute(IdAttribute);
            if (context.KeepIds)
                component.Id = new SimId(id);
            context.Components[id] = component;

            // Slots whose taxonomy or entry cannot be found are left out without an error.
            foreach (var slotElement in element.Elements(SlotElement))
            {
                var entry = FindEntry(slotElement, context);
                if (entry != null)
                    component.Slots.Add(new SimTaxonomyEntryReference(entry));
            }

            // ReadParameter registers each parameter under its file id, so the later binding pass
            // and instance values can find it.
            foreach (var parameterElement in element.Elements(ParameterElement))
                component.Parameters.Add(ReadParameter(parameterElement, context));

            foreach (var calcElement in element.Elements(CalculationElement))
            {
                // The return dictionary starts with every Return symbol mapped to null, so unbound
                // return symbols survive. Two Return elements with the same symbol make
                // ToDictionary throw.
                var calculation = new SimCalculation((string)calcElement.Attribute(ExpressionAttribute), (string)calcElement.Attribute(NameAttribute),
                    null, calcElement.Elements(ReturnElement).ToDictionary(x => (string)x.Attribute(SymbolAttribute), x => (SimDoubleParameter)null))
                {
                    IsMultiValueCalculation = (bool)calcElement.Attribute(MultiValueAttribute),
                };
                if (context.KeepIds)
                    calculation.Id = new SimId((long)calcElement.Attribute(IdAttribute));

                // Elements without a Parameter attribute are skipped. Whether a binding is an
                // input is taken from the element name.
                foreach (var binding in calcElement.Elements(InputElement).Concat(calcElement.Elements(ReturnElement)))
                {
                    var parameterId = (long?)binding.Attribute(ParameterAttribute);
                    if (parameterId.HasValue)
                        context.Bindings.Add((calculation, (string)binding.Attribute(SymbolAttribute), parameterId.Value, binding.Name == InputElement));
                }
                component.Calculations.Add(calculation);
            }

            foreach (var childElement in element.Elements(ChildElement))
            {
                // The child is read before the slot is checked. When the slot's entry cannot be
                // found, the child's ids are still registered in the context, but the entry and
                // its subtree are not added.
                var slot = ReadSlot(childElement, context);
                var childComponentElement = childElement.Element(ComponentElement);
                var child = childComponentElement == null ? null : ReadComponent(childComponentElement, context);
                if (slot.IsValid)
                    component.Components.Add(new SimChildComponentEntry(slot, child));
            }

            foreach (var referenceElement in element.Elements(ReferenceElement))
            {
                // A reference with an unresolvable slot is dropped here. The target id is only
                // queued, and Read turns it into a reference.
                var slot = ReadSlot(referenceElement, context);
                if (slot.IsValid)
                    context.References.Add((component, slot, (long)referenceElement.Attribute(TargetAttribute)));
            }

            if (context.KeepIds)
            {
                // Assets point to resources of the project (the resources have to be loaded before the components)
                foreach (var assetElement in element.Elements(AssetElement))
                {
                    // The resource key is read as an int; when no resource with that key exists,
                    // the asset is left out.
                    var resource = context.Assets?.GetResource((int)assetElement.Attribute(ResourceAttribute));
                    if (resource != null)
                        component.ReferencedAssets.Add(new Asset(resource, (string)assetElement.Attribute(ContainedObjectAttribute)));
                }

                foreach (var instanceElement in element.Elements(InstanceElement))
                {
                    // This block runs only with KeepIds, so instances always take their stored id.
                    var instance = new SimComponentInstance
                    {
                        Name = (string)instanceElement.Attribute(NameAttribute),
                        Id = new SimId((long)instanceElement.Attribute(IdAttribute)),
                        PropagateParameterChanges = (bool)instanceElement.Attribute(PropagateAttribute),
                    };
                    foreach (var placement in instanceElement.Elements(GeometryPlacementElement))
                    {
                        // Geometry placements are kept without any lookup, using the file id as an
                        // int and the geometry id as a ulong.
                        instance.Placements.Add(new SimInstancePlacementGeometry((int)placement.Attribute(FileAttribute),
                            (ulong)placement.Attribute(GeometryAttribute), ParseEnum<SimInstanceType>(placement, InstanceTypeAttribute)));
                    }
                    // Placements in networks point to network elements of the project (loaded before the components);
                    // placements whose element does not exist are left out
                    foreach (var placement in instanceElement.Elements(NetworkPlacementElement))
                    {
                        var networkElement = context.IdGenerator?.GetById<SimFlowNetworkElement>(new SimId(context.Owner, (long)placement.Attribute(ElementAttribute)));
                        if (networkElement != null)
                            instance.Placements.Add(new SimInstancePlacementNetwork(networkElement, ParseEnum<SimInstanceType>(placement, InstanceTypeAttribute)));
                    }
                    foreach (var placement in instanceElement.Elements(SimNetworkPlacementElement))
                    {
                        var networkElement = context.IdGenerator?.GetById<BaseSimNetworkElement>(new SimId(context.Owner, (long)placement.Attribute(ElementAttribute)));
                        if (networkElement != null)
                            instance.Placements.Add(new SimInstancePlacementSimNetwork(networkElement, ParseEnum<SimInstanceType>(placement, InstanceTypeAttribute)));
                    }
                    component.Instances.Add(instance);

                    foreach (var valueElement in instanceElement.Elements(InstanceValueElement))
                    {
                        // A value is kept only when its file id names a parameter owned by this
                        // component. Values for unknown parameters, or for parameters of other
                        // components, are dropped.
                        if (context.Parameters.TryGetValue((long)valueElement.Attribute(ParameterAttribute), out var parameter) &&
                            parameter.Component == component)
                        {
                            // Enum values go from their stored key back to a reference to the
                            // matching item, or to null when no item has that key. Every other
                            // parameter type keeps the raw string from the file, such as "2.5" for
                            // a double parameter.
                            object value = (string)valueElement.Attribute(ValueAttribute);
                            if (parameter is SimEnumParameter enumParameter)
                            {
                                var item = enumParameter.Items.FirstOrDefault(x => x.Key == (string)value);
                                value = item == null ? null : new SimTaxonomyEntryReference(item);
                            }
                            instance.InstanceParameterValuesPersistent[parameter] = value;
                        }
                    }
                }
            }

            return component;
        }

        /// <summary>
        /// Reads one parameter written by <see cref="WriteParameter(SimBaseParameter)"/> without ids and value sources
        /// (used by the parameter library file, <see cref="PADXF.ParameterDxfIO"/>)
        /// </summary>
        /// <param name="element">The element</param>
        /// <param name="taxonomies">The taxonomies the name and enum entries are looked up in</param>
        /// <returns>The parameter</returns>
        internal static SimBaseParameter ReadParameter(XElement element, SimTaxonomyCollection taxonomies)
        {
            // The fresh context has only taxonomies and KeepIds false. No id is assigned and no
            // value source is read, and the parameter table is discarded together with the
            // context.
            return ReadParameter(element, new ReadContext { Taxonomies = taxonomies, KeepIds = false });
        }

        private static SimBaseParameter ReadParameter(XElement element, ReadContext context)
        {
            var nameEntryElement = element.Element(NameEntryElement);
            // If the NameEntry element exists but its entry cannot be found, the parameter still
            // gets the stored entry key as its plain text name.
            SimTaxonomyEntry nameEntry = nameEntryElement == null ? null : FindEntry(nameEntryElement, context);
            string name = nameEntryElement == null ? (string)element.Attribute(NameAttribute) : (string)nameEntryElement.Attribute(EntryAttribute);
            var operations = ParseEnum<SimParameterOperations>(element, OperationsAttribute);
            string value = (string)element.Attribute(ValueAttribute);

            SimBaseParameter parameter;
            switch ((string)element.Attribute(TypeAttribute))
            {
                case DoubleType:
                    // Value, minimum and maximum all go through ParseDouble. A missing attribute
                    // passes null to double.Parse, which throws.
                    parameter = new SimDoubleParameter(name, (string)element.Attribute(UnitAttribute), ParseDouble(value),
                        ParseDouble((string)element.Attribute(MinAttribute)), ParseDouble((string)element.Attribute(MaxAttribute)), operations);
                    break;
                case IntegerType:
                    // Integers are parsed in the invariant culture, matching the text FormatValue
                    // writes, such as "-3".
                    parameter = new SimIntegerParameter(name, (string)element.Attribute(UnitAttribute), int.Parse(value, CultureInfo.InvariantCulture),
                        int.Parse((string)element.Attribute(MinAttribute), CultureInfo.InvariantCulture),
                        int.Parse((string)element.Attribute(MaxAttribute), CultureInfo.InvariantCulture), operations);
                    break;
                case StringType:
                    parameter = new SimStringParameter(name, value, operations);
                    break;
                case BoolType:
                    // bool.Parse ignores case, so "true" and "True" are both accepted.
                    parameter = new SimBoolParameter(name, bool.Parse(value), operations);
                    break;
                case EnumType:
                    var parentElement = element.Element(ParentElement);
                    var parent = parentElement == null ? null : FindEntry(parentElement, context);
                    var valueElement = element.Element(EnumValueElement);
                    var enumValue = valueElement == null ? null : FindEntry(valueElement, context);
                    // The parent entry is required. The stored value is kept only when it is one
                    // of the parent's direct Children; otherwise the parameter starts with a null
                    // value.
                    if (parent == null)
                        throw new FormatException(string.Format("The taxonomy entry of the enum parameter \"{0}\" does not exist", name));
                    parameter = new SimEnumParameter(name, parent, enumValue != null && parent.Children.Contains(enumValue) ? enumValue : null, operations);
                    break;
                default:
                    throw new FormatException(string.Format("Unknown parameter type {0}", (string)element.Attribute(TypeAttribute)));
            }

            // The name becomes a taxonomy entry only when the entry was found; otherwise it stays
            // the plain text passed to the constructor.
            if (nameEntry != null)
                parameter.NameTaxonomyEntry = new SimTaxonomyEntryOrString(nameEntry);
            var valueSourceElement = element.Element(ValueSourceElement);
            // Value sources are read only with KeepIds, because they point to value fields or
            // geometry of the same project.
            if (valueSourceElement != null && context.KeepIds)
                parameter.ValueSource = ReadValueSource(valueSourceElement, context);
            parameter.Description = (string)element.Attribute(DescriptionAttribute);
            parameter.Category = ParseEnum<SimCategory>(element, CategoryAttribute);
            parameter.Propagation = ParseEnum<SimInfoFlow>(element, PropagationAttribute);
            parameter.InstancePropagationMode = ParseEnum<SimParameterInstancePropagation>(element, InstancePropagationAttribute);
            parameter.IsAutomaticallyGenerated = (bool)element.Attribute(GeneratedAttribute);

            long id = (long)element.Attribute(IdAttribute);
            if (context.KeepIds)
                parameter.Id = new SimId(id);
            // The parameter is registered under its file id in both modes; a duplicate id in the
            // file replaces the earlier entry.
            context.Parameters[id] = parameter;
            return parameter;
        }

        /// <summary>
        /// Geometry sources keep their property and filter tags (tags whose taxonomy entry does not exist are left out).
        /// Other value sources point into value fields of the project. The value fields have to be loaded before the components;
        /// sources whose value field does not exist are left out (the parameter keeps its stored value)
        /// </summary>
        private static SimParameterValueSource ReadValueSource(XElement element, ReadContext context)
        {
            // Geometry sources are checked first because they need no value field lookup.
            if ((string)element.Attribute(TypeAttribute) == GeometrySource)
            {
                var geometrySource = new SimGeometryParameterSource(ParseEnum<SimGeometrySourceProperty>(element, PropertyAttribute));
                foreach (var tag in element.Elements(FilterTagElement).Select(x => FindEntry(x, context)).Where(x => x != null))
                    geometrySource.FilterTags.Add(new SimTaxonomyEntryReference(tag));
                return geometrySource;
            }

            // The field id is combined with the project owner; without an id generator the field
            // is null and the switch returns null.
            var field = context.IdGenerator?.GetById<SimMultiValue>(new SimId(context.Owner, (long)element.Attribute(FieldAttribute)));
            switch (field)
            {
                // Both the field's runtime type and the Type attribute must agree. For example,
                // Type "Function" with a field id that names a big table yields null, and the
                // parameter then has no source.
                case SimMultiValueBigTable table when (string)element.Attribute(TypeAttribute) == BigTableSource:
                    return new SimMultiValueBigTableParameterSource(table, (int)element.Attribute(RowAttribute), (int)element.Attribute(ColumnAttribute));
                case SimMultiValueFunction function when (string)element.Attribute(TypeAttribute) == FunctionSource:
                    return new SimMultiValueFunctionParameterSource(function, (string)element.Attribute(GraphAttribute),
                        ParseDouble((string)element.Attribute(XAttributeName)), ParseDouble((string)element.Attribute(YAttributeName)));
                case SimMultiValueField3D field3D when (string)element.Attribute(TypeAttribute) == Field3DSource:
                    return new SimMultiValueField3DParameterSource(field3D, ParseDouble((string)element.Attribute(XAttributeName)),
                        ParseDouble((string)element.Attribute(YAttributeName)), ParseDouble((string)element.Attribute(ZAttributeName)));
                default:
                    return null;
            }
        }

        private static SimSlot ReadSlot(XElement element, ReadContext context)
        {
            // An entry that cannot be found gives SimSlot.Invalid, which callers test through
            // IsValid and then drop.
            var entry = FindEntry(element, context);
            if (entry == null)
                return SimSlot.Invalid;
            return new SimSlot(entry, (string)element.Attribute(ExtensionAttribute));
        }

        private static SimTaxonomyEntry FindEntry(XElement element, ReadContext context)
        {
            // Returns null when there are no taxonomies, when the taxonomy key is unknown, or when
            // the entry key is unknown in that taxonomy.
            var taxonomy = context.Taxonomies?.GetTaxonomyByKey((string)element.Attribute(TaxonomyAttribute));
            return taxonomy?.GetTaxonomyEntryByKey((string)element.Attribute(EntryAttribute));
        }

        private static T ParseEnum<T>(XElement element, string attribute) where T : struct
        {
            // Enum.Parse matches member names case-sensitively and also accepts comma-separated
            // names, as ToString writes them for combined flags. A missing attribute passes null
            // and throws.
            return (T)Enum.Parse(typeof(T), (string)element.Attribute(attribute));
        }

        private static double ParseDouble(string value)
        {
            // Float style allows a sign, a decimal point, an exponent and surrounding whitespace,
            // but no thousands separators. "1.5E-3" gives 0.0015, while "1,5" fails.
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static SimColor ParseColor(string value)
        {
            // "255,10,20,30" gives the bytes 255, 10, 20 and 30, passed as alpha, red, green and
            // blue. Fewer than four parts throw IndexOutOfRangeException, a part above 255 throws
            // OverflowException, and extra parts are ignored.
            var parts = value.Split(',').Select(x => byte.Parse(x, CultureInfo.InvariantCulture)).ToArray();
            return SimColor.FromArgb(parts[0], parts[1], parts[2], parts[3]);
        }

        #endregion
    }
}
