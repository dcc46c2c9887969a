/*
 * Turns a serialized code/value text file into a readable HTML file written next to it. Input
 * lines come in pairs: a numeric code, then its value. Each line of output shows its line number,
 * indent markers for the nesting depth, and bracketed notes, including the save-code enum member
 * name for the code. LoadStructure must fill the static array and entity-sequence tables from the
 * component and site-planner parser definitions before FormatElements runs. FormatElements uses
 * those tables to decide when to indent, and it recurses into entity sequences. All tables are
 * static and filled lazily on first use, then reused by later calls.
 */
using SIMULTAN.Serializer.CODXF;
using SIMULTAN.Serializer.DXF;
using SIMULTAN.Serializer.SPDXF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ComponentBuilder.ViewNEW.MainWindowContent.Debugging
{
    internal static class DXFFormatter
    {
        /// <summary>
        /// Codes whose value counts nested entities that follow; FormatElements recurses for these.
        /// </summary>
        private static HashSet<int> entitySequenceCodes = null;
        /// <summary>
        /// Maps each array code to the set of codes its elements may use; a pair whose code is
        /// outside the set ends the array.
        /// </summary>
        private static Dictionary<int, HashSet<int>> arrayCodes = null;

        /// <summary>
        /// Entity names that follow a 0 code without a blank HTML line before them, so closing
        /// markers stay attached to what they close.
        /// </summary>
        private static readonly HashSet<string> noLineBreakBeforeEntities = new HashSet<string> {
            "ENDSEC", "ENTCTN", "SEQEND", "ENTSEQ",
        };

        /// <summary>
        /// Lazily built cache from numeric code to enum member name across all save-code enums
        /// below.
        /// </summary>
        private static Dictionary<int, string> codeToEnumLookup = null;

        /// <summary>
        /// Builds the cache on the first call by adding every member of each listed enum. When two
        /// enums share a numeric value, the indexer overwrites, so the enum listed later wins.
        /// </summary>
        internal static string GetEnumName(int code)
        {
            if (codeToEnumLookup == null)
            {
                codeToEnumLookup = new Dictionary<int, string>();

                Enum.GetValues(typeof(ParamStructCommonSaveCode)).Cast<ParamStructCommonSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ComponentSaveCode)).Cast<ComponentSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(TypedComponentSaveCode)).Cast<TypedComponentSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ComponentAccessTrackerSaveCode)).Cast<ComponentAccessTrackerSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ComponentAccessProfileSaveCode)).Cast<ComponentAccessProfileSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ParameterSaveCode)).Cast<ParameterSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(MultiValueSaveCode)).Cast<MultiValueSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(CalculationSaveCode)).Cast<CalculationSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(FlowNetworkSaveCode)).Cast<FlowNetworkSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ComponentInstanceSaveCode)).Cast<ComponentInstanceSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(CalculatorMappingSaveCode)).Cast<CalculatorMappingSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ComponentFileMetaInfoSaveCode)).Cast<ComponentFileMetaInfoSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ImportantParamVisSaveCode)).Cast<ImportantParamVisSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(DataMappingSaveCode)).Cast<DataMappingSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(AssetSaveCode)).Cast<AssetSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });

                Enum.GetValues(typeof(ResourceSaveCode)).Cast<ResourceSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ChatItemSaveCode)).Cast<ChatItemSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(UserSaveCode)).Cast<UserSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(GeoMapSaveCode)).Cast<GeoMapSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(SitePlannerSaveCode)).Cast<SitePlannerSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(ProjectSaveCode)).Cast<ProjectSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(UserComponentListSaveCode)).Cast<UserComponentListSaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
                Enum.GetValues(typeof(TaxonomySaveCode)).Cast<TaxonomySaveCode>().ToList().ForEach(x => { codeToEnumLookup[(int)x] = x.ToString(); });
            }

            // Returns null when no listed enum has the value, so WriteLine prints no enum note.
            if (codeToEnumLookup.TryGetValue(code, out string enumName))
            {
                return enumName;
            }

            return null;
        }

        /// <summary>
        /// Writes "&lt;name&gt;.html" in the same folder, e.g. data.codxf produces data.codxf.html,
        /// replacing any existing file of that name.
        /// </summary>
        internal static void Format(System.IO.FileInfo file)
        {
            // Must come first: FormatElements reads arrayCodes and entitySequenceCodes without
            // null checks.
            LoadStructure();

            using (var sr = new System.IO.StreamReader(file.FullName))
            using (var sw = new System.IO.StreamWriter(System.IO.Path.Combine(file.DirectoryName, file.Name + ".html")))
            {
                sw.WriteLine("<html>");
                sw.WriteLine("<body style=\"font-family:Cascadia Mono;font-size:10pt\">");

                // Passed by ref through every recursion level, so numbering continues unbroken
                // across nested sequences.
                int lineNr = 0;

                FormatElements(sw, sr, 0, ref lineNr);

                sw.WriteLine("</body>");
                sw.WriteLine("</html>");
            }
        }

        /// <summary>
        /// Consumes the reader two lines per iteration. It returns either at end of stream or,
        /// inside a sequence, at the ENTCTN pair that follows SEQEND. expectedArrayCodes holds the
        /// element codes of the array currently open, and openSection holds the section name used
        /// to label its ENDSEC.
        /// </summary>
        private static void FormatElements(System.IO.StreamWriter sw, System.IO.StreamReader sr, int indent, ref int lineNr, bool isSeqence = false, string seqTag = null)
        {
            HashSet<int> expectedArrayCodes = null;
            bool expectEntCtn = false;
            string openSection = null;

            string line;
            while ((line = sr.ReadLine()) != null)
            {
                lineNr++;

                bool isArrayCodeWhichExpectsValue = false;
                bool isEntitySequence = false;

                int lineCode = -1;
                // int.TryParse writes 0 to its out argument when parsing fails, so a non-numeric
                // code line is looked up and compared as code 0.
                int.TryParse(line, out lineCode);
                string enumName = GetEnumName(lineCode);

                var lineData = sr.ReadLine();
                lineNr++;

                // A 0 code begins a new entity or marker, which is separated by a blank line
                // unless it is one of the closing names.
                if (line == "0" && !noLineBreakBeforeEntities.Contains(lineData))
                {
                    sw.WriteLine("<br />");
                }

                // The first code outside the open array's element set ends the array. For an array
                // code whose set is {E}, the lines "E, E, X" keep both E pairs indented, and X
                // drops back one level after a blank line.
                if (expectedArrayCodes != null && !expectedArrayCodes.Contains(lineCode))
                {
                    indent--;
                    expectedArrayCodes = null;
                    sw.WriteLine("<br />");
                }

                // Only checked while no array is open, so an element code that is also an array
                // code is treated as an element and does not open a nested array.
                if (expectedArrayCodes == null && arrayCodes.TryGetValue(lineCode, out var expdCodes))
                {
                    isArrayCodeWhichExpectsValue = true;
                    expectedArrayCodes = expdCodes;
                }
                else if (entitySequenceCodes.Contains(lineCode))
                {
                    isEntitySequence = true;
                }

                // The label shown in brackets after the code. A sequence's SEQEND and ENTCTN pairs
                // get the code text of the sequence that opened them.
                string additionalDescription = null;
                if (isArrayCodeWhichExpectsValue) { additionalDescription = "Array"; }
                else if (isEntitySequence) { additionalDescription = "Entity Sequence"; }
                else if (isSeqence && line == "0" && lineData == "SEQEND") { additionalDescription = seqTag; }
                else if (expectEntCtn && line == "0" && lineData == "ENTCTN") { additionalDescription = seqTag; }
                else if (openSection != null && line == "0" && lineData == "ENDSEC")
                {
                    additionalDescription = openSection;
                    openSection = null;
                }

                // The code line is numbered one less than the value line, because both reads have
                // already advanced lineNr.
                WriteLine(sw, line, "#5349FF", indent, lineNr - 1, additionalDescription, enumName);
                WriteLine(sw, lineData, "#666666", indent, lineNr, null, null);

                //Format exceptions:
                // Sections
                if (line == "0" && lineData == "SECTION")
                {
                    // A SECTION pair is followed by the section-name pair, which is read here
                    // directly. int.Parse throws if that code is not numeric.
                    line = sr.ReadLine();
                    lineNr++;

                    string secName = GetEnumName(int.Parse(line));
                    WriteLine(sw, line, "#5349FF", indent, lineNr, null, secName);

                    lineData = sr.ReadLine();
                    lineNr++;
                    WriteLine(sw, lineData, "#666666", indent, lineNr, null, null);
                    // Remembered so the matching ENDSEC is labeled with this section's name.
                    openSection = lineData;

                    indent++;
                }

                //Format exceptions:
                // End Section
                if (line == "0" && lineData == "ENDSEC")
                {
                    // Undoes the indent++ made when the section opened.
                    indent--;
                }
                else if (isSeqence && line == "0" && lineData == "SEQEND")
                {
                    // After SEQEND, only the following ENTCTN pair ends this recursive call.
                    expectEntCtn = true;
                }
                else if (expectEntCtn && line == "0" && lineData == "ENTCTN")
                {
                    sw.WriteLine("<br />");
                    return;
                }
                else if (isArrayCodeWhichExpectsValue && lineData != "0")
                {
                    // A non-zero count means element pairs follow, so they are indented until a
                    // code outside the set appears.
                    indent++;
                }
                else if (isArrayCodeWhichExpectsValue && lineData == "0")
                {
                    // A count of "0" means no elements follow. Clearing the set here stops the
                    // next pair from triggering the indent-- and blank line of the array-end
                    // check.
                    expectedArrayCodes = null;
                }
                else if (isEntitySequence && lineData != "0")
                {
                    // A non-zero count starts nested entities, formatted one level deeper. The
                    // call returns after that sequence's SEQEND/ENTCTN, and this loop then
                    // continues with the following pairs.
                    FormatElements(sw, sr, indent + 1, ref lineNr, true, line);
                }
            }
        }

        /// <summary>
        /// Builds one HTML line: a gray four-digit line number (7 becomes 0007, and five-digit
        /// numbers print in full), one gray marker per indent level, the content in the given
        /// color, then the gray label and the enum-name note in brackets.
        /// </summary>
        private static void WriteLine(System.IO.StreamWriter sw, string content, string color, int indent, int line, string additionalText = null, string enumName = null)
        {
            var additional = "";
            if (additionalText != null)
            {
                additional = $"<font color=\"#999999\">[{additionalText}]</font>";
            }
            if (enumName != null)
            {
                additional += $"<font color=\"#997777\">[{enumName}]</font>";
            }

            var indentSpaces = "";
            if (indent > 0)
            {
                indentSpaces = string.Join("", Enumerable.Repeat("<font color=\"#CCCCCC\" style=\"padding-left:5;padding-right:5;\">&#10236;</font>", indent));
            }

            sw.WriteLine($"	<font color=\"#999999\">{line:D4}</font>" + indentSpaces + $"<font color=\"{color}\" style=\"margin-right:10;\">{content}</font>{additional}<br />");
        }

        private static void LoadStructure()
        {
            // entitySequenceCodes is the sole guard, so both tables are filled together exactly
            // once.
            if (entitySequenceCodes == null)
            {
                entitySequenceCodes = new HashSet<int>();
                arrayCodes = new Dictionary<int, HashSet<int>>();

                ParseSection(ComponentDxfIOComponents.ComponentSectionEntityElement);
                ParseSection(SiteplannerDxfIO.SiteplannerSectionElement);

                // Widens the element sets of two array codes so that one more code each stays
                // inside those arrays. The indexer throws unless parsing above registered both
                // codes.
                arrayCodes[11003].Add(11004);
                arrayCodes[11016].Add(11017);
            }
        }

        /// <summary>
        /// Feeds each top-level entity definition of the section to ParseEntity.
        /// </summary>
        private static void ParseSection<T>(DXFSectionParserElement<T> section)
        {
            foreach (var entity in section.Entities.Values)
            {
                ParseEntity(entity);
            }
        }

        /// <summary>
        /// Registers every array and entity-sequence code in an entity definition, recursing into
        /// the entities a sequence may contain so their codes are known too. A code registered
        /// again overwrites its earlier element set.
        /// </summary>
        private static void ParseEntity(IDXFEntityParserElementBase entity)
        {
            foreach (var entry in entity.Entries)
            {
                // A plain array allows exactly one element code.
                if (entry is DXFArrayEntryParserElement arrayEntry)
                {
                    //Array codes need to be followed by another value
                    arrayCodes[arrayEntry.Code] = new HashSet<int> { arrayEntry.ElementCode };
                }

                // A struct array allows the codes of all its fields, e.g. fields with codes 1 and
                // 2 give the set {1, 2}.
                if (entry is IDXFStructArrayEntryParserElement structArrayEntry)
                {
                    //Array codes need to be followed by all the elements of the struct
                    arrayCodes[((DXFEntryParserElement)structArrayEntry).Code] = structArrayEntry.Elements.Select(x => x.Code).ToHashSet();
                }
                else if (entry is IDXFEntitySequenceEntryParserEntry entitySequence)
                {
                    //Entity sequences need to be followed by new entities
                    entitySequenceCodes.Add(((DXFEntryParserElement)entitySequence).Code);

                    foreach (var seqEntity in entitySequence.Entities)
                    {
                        ParseEntity(seqEntity);
                    }
                }
            }
        }
    }
}
