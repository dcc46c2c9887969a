using SIMULTAN.Data;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A data mapping tool: root rules that map project data into sheets (executed on the components mapped to them),
    /// read rules that bring results back into parameters, and the macro to run on the filled workbook
    /// </summary>
    public class SimDataMappingTool : SimNamedObject<SimDataMappingToolCollection>
    {
        #region Properties

        /// <summary>
        /// The name of the macro that is executed after the data has been written to the workbook
        /// </summary>
        public string MacroName
        {
            get { return this.macroName; }
            set
            {
                if (this.macroName != value)
                {
                    this.macroName = value;
                    NotifyPropertyChanged(nameof(MacroName));
                }
            }
        }
        private string macroName = string.Empty;

        /// <summary>
        /// The root rules and the components mapped to them
        /// </summary>
        public SimDataMappingRootRuleCollection Rules { get; }

        /// <summary>
        /// The rules that read the results back into parameters
        /// </summary>
        public ObservableCollection<SimDataMappingReadRule> ReadRules { get; } = new ObservableCollection<SimDataMappingReadRule>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingTool class
        /// </summary>
        /// <param name="name">The name of the tool</param>
        public SimDataMappingTool(string name)
        {
            this.Name = name;
            this.Rules = new SimDataMappingRootRuleCollection(this);
        }

        /// <summary>
        /// Creates a copy of the tool with copies of all rules, the same mappings and the same read rule parameters
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingTool Clone()
        {
            var copy = new SimDataMappingTool(this.Name) { MacroName = this.MacroName };
            foreach (var rule in this.Rules)
            {
                var ruleCopy = rule.Clone();
                copy.Rules.Add(ruleCopy);
                foreach (var component in this.Rules.GetMappings(rule))
                    copy.Rules.AddMapping(ruleCopy, component);
            }
            foreach (var readRule in this.ReadRules)
                copy.ReadRules.Add(readRule.Clone());
            return copy;
        }

        /// <summary>
        /// Executes all root rules on the components mapped to them. The matches of a root rule start at cell A1 of its sheet
        /// (plus its parent offset); the components mapped to one rule are laid out one after the other
        /// </summary>
        /// <param name="components">When not null, only the mapped components in this set are used</param>
        /// <param name="tableNameFormat">The name of the value tables created in the project ({0} = tool name, {1} = sheet name)</param>
        /// <param name="addTablesToProject">When True, the result tables are added to the project's value fields</param>
        /// <param name="replaceExistingTables">When True (and tables are added to the project), a value table with the same name
        /// receives the data instead of a new table being added</param>
        /// <returns>A table for each sheet (with the sheet name), and the mapped data with its warnings</returns>
        public (List<(string sheetName, SimMultiValueBigTable table)>, SimMappedData) Execute(HashSet<SimComponent> components,
            string tableNameFormat, bool addTablesToProject, bool replaceExistingTables)
        {
            var projectData = this.Factory?.ProjectData;
            if (addTablesToProject && projectData == null)
                throw new InvalidOperationException("The tool is not part of a project");

            var state = new SimTraversalState();
            var data = new SimMappedData();

            try
            {
                foreach (var rule in this.Rules)
                {
                    var mapped = this.Rules.GetMappings(rule).Where(x => components == null || components.Contains(x)).ToList();
                    if (mapped.Count > 0)
                        rule.Execute(mapped, rule.OffsetParent, state, data);
                }
            }
            finally
            {
                if (projectData != null)
                    state.ReleaseModels(projectData);
            }

            var result = new List<(string, SimMultiValueBigTable)>();
            foreach (var sheetName in data.Data.Keys)
            {
                SimMultiValueBigTable table = null;
                if (addTablesToProject)
                {
                    var tableName = string.Format(tableNameFormat, this.Name, sheetName);
                    if (replaceExistingTables)
                        table = projectData.ValueManager.OfType<SimMultiValueBigTable>().FirstOrDefault(x => x.Name == tableName);

                    if (table != null)
                        data.ConvertToTable(sheetName, table);
                    else
                    {
                        table = data.ConvertToTable(sheetName);
                        table.Name = tableName;
                        projectData.ValueManager.Add(table);
                    }
                }
                else
                    table = data.ConvertToTable(sheetName);

                result.Add((sheetName, table));
            }

            return (result, data);
        }
    }
}
