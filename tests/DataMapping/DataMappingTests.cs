/*
 * Runs data-mapping tools, which write components, their parameters and their geometry into cells
 * of named sheet tables, and also saves and reloads those tools. AddRoom and AddTool build the
 * fixtures: a root component rule writes component names to "Sheet", and a child parameter rule
 * writes parameter names and values beside them. A component is mapped only once AddMapping links
 * it to a root rule. Execute returns the tables paired with their sheet names, plus a result that
 * carries warnings. Later tests add filters, overlapping rules, volume and face rules, library
 * import into the same or another project, and output through a copy of an Excel workbook.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.DataMapping;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.DXF;
using SIMULTAN.Tests.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace SIMULTAN.Tests.DataMapping
{
    public class DataMappingTests
    {
        /// <summary>
        /// Parameters are attached before the component joins the project; the component is
        /// returned so callers can map it or attach geometry to it.
        /// </summary>
        private static SimComponent AddRoom(ProjectData data, string name, params SimBaseParameter[] parameters)
        {
            var room = new SimComponent { Name = name };
            foreach (var parameter in parameters)
                room.Parameters.Add(parameter);
            data.Components.Add(room);
            return room;
        }

        /// <summary>
        /// The parameter rule is nested in the component rule and targets the same sheet, so its
        /// cells are placed relative to the component's name cell. All three objects are returned
        /// so tests can add filters or mappings to each.
        /// </summary>
        private static (SimDataMappingTool tool, SimDataMappingRuleComponent rule, SimDataMappingRuleParameter parameterRule) AddTool(ProjectData data)
        {
            var tool = new SimDataMappingTool("Tool");
            data.DataMappingTools.Add(tool);
            var rule = new SimDataMappingRuleComponent("Sheet") { Name = "Rooms" };
            rule.Properties.Add(SimDataMappingComponentMappingProperties.Name);
            tool.Rules.Add(rule);
            var parameterRule = new SimDataMappingRuleParameter("Sheet");
            parameterRule.Properties.Add(SimDataMappingParameterMappingProperties.Name);
            parameterRule.Properties.Add(SimDataMappingParameterMappingProperties.Value);
            rule.Rules.Add(parameterRule);
            return (tool, rule, parameterRule);
        }

        [Fact]
        public void ToolMapsComponentsAndTheirParametersIntoCells()
        {
            var data = new ProjectData(null, null);
            var r1 = AddRoom(data, "R1", new SimDoubleParameter("a", "m", 1.5), new SimIntegerParameter("b", "-", 2));
            var r2 = AddRoom(data, "R2", new SimStringParameter("c", "text"));
            var (tool, rule, _) = AddTool(data);
            tool.Rules.AddMapping(rule, r1);
            tool.Rules.AddMapping(rule, r2);

            // The parameters of a component start right of its name, one below the other; the next component
            // starts below the whole block
            var (tables, mapped) = tool.Execute(null, "{0}_{1}", true, true);
            var (sheetName, table) = Assert.Single(tables);
            Assert.Equal("Sheet", sheetName);
            Assert.Empty(mapped.Warnings);
            // R1's two parameters fill rows 0 and 1 in columns 1 and 2, which leaves cell (1,0)
            // empty. R2 therefore starts at row 2, and three used columns give the headers A to C.
            Assert.Equal(new object[] { "R1", "a", 1.5, null, "b", 2, "R2", "c", "text" },
                new object[] { table[0, 0], table[0, 1], table[0, 2], table[1, 0], table[1, 1], table[1, 2], table[2, 0], table[2, 1], table[2, 2] });
            Assert.Equal(new[] { "A", "B", "C" }, table.ColumnHeaders.Select(x => x.Name));
            Assert.Equal("Tool_Sheet", table.Name);
            // The table belongs to the project's value manager.
            Assert.Same(data.ValueManager, table.Factory);

            // Executing again fills the same table, and only the selected mapped components are used
            var (again, _) = tool.Execute(new HashSet<SimComponent> { r2 }, "{0}_{1}", true, true);
            Assert.Same(table, again.Single().Item2);
            // No second table is registered; the existing one is refilled, and only R2's single
            // row remains.
            Assert.Single(data.ValueManager);
            Assert.Equal(("R2", "c", "text"), (table[0, 0], table[0, 1], table[0, 2]));
            Assert.Single(table.RowHeaders);
        }

        [Fact]
        public void FiltersExcludeComponentsAndParametersAndOverlapsAreWarned()
        {
            var data = new ProjectData(null, null);
            data.Taxonomies.RestoreDefaultTaxonomies();
            var building = AddRoom(data, "Building");
            var slot = SimDefaultSlotKeys.GetDefaultSlot(data.Taxonomies, "undefined");
            foreach (var (name, unit) in new[] { ("R1", "m"), ("Corridor", "m"), ("R2", "kg") })
            {
                var child = new SimComponent { Name = name };
                child.Parameters.Add(new SimDoubleParameter("p", unit, 1.0));
                // FindAvailableSlot gives each child a free slot under the "undefined" key, so the
                // three children can sit side by side in Building.
                building.Components.Add(new SimChildComponentEntry(building.Components.FindAvailableSlot(slot, "{0}"), child));
            }
            var (tool, rule, parameterRule) = AddTool(data);
            // Only Building is mapped. It fails the ^R name filter added next, yet its children R1
            // and R2 still appear, so the rule looks into the subcomponents of a mapped component
            // that does not match.
            tool.Rules.AddMapping(rule, building);
            rule.Filter.Add(new SimDataMappingFilterComponent(SimDataMappingComponentFilterProperties.Name, new Regex("^R")));
            // The unit filter keeps R1's p (unit m) and drops R2's p (unit kg). R2's row therefore
            // holds only its name, and (1,1) stays null.
            parameterRule.Filter.Add(new SimDataMappingFilterParameter(SimDataMappingParameterFilterProperties.Unit, "m"));

            var table = tool.Execute(null, "", false, false).Item1.Single().Item2;
            Assert.Equal(new object[] { "R1", "p", 1.0, "R2" }, new object[] { table[0, 0], table[0, 1], table[0, 2], table[1, 0] });
            Assert.Equal(2, table.RowHeaders.Count);
            Assert.Null(table[1, 1]);

            // A second root rule writing into the same cells replaces the values and is reported
            var second = new SimDataMappingRuleComponent("Sheet") { Name = "Second", MaxMatches = 1 };
            second.Properties.Add(SimDataMappingComponentMappingProperties.Name);
            tool.Rules.Add(second);
            tool.Rules.AddMapping(second, building);
            var (tables, mapped) = tool.Execute(null, "", false, false);
            var warning = Assert.Single(mapped.Warnings);
            // The warning names the rule that wrote last and the row and column it overwrote, and
            // the later value wins.
            Assert.Equal((SimDataMappingWarningType.DataWasOverriden, "Second", 0, 0), (warning.Type, warning.Rule.Name, warning.Index.Row, warning.Index.Column));
            Assert.Equal("Building", tables.Single().Item2[0, 0]);
        }

        [Fact]
        public void VolumeAndFaceRulesFollowTheGeometryOfTheInstances()
        {
            var data = new ProjectData(null, null);
            // A 2×3×4 box has volume 24; its floor and ceiling measure 2·4 = 8 each, since the
            // second size is the height.
            var (model, _, volume) = GeometryTestModels.Box(2, 3, 4);
            model.File = new ContainedResourceFileEntry(7, "box.simgeo", SimUserRole.Administrator);
            // The model gets a resource file entry registered with the asset manager; the model is
            // looked up by that file after Execute.
            data.AssetManager.AddResource(model.File, null);
            data.GeometryModels.AddGeometryModel(model);
            var room = AddRoom(data, "R1");
            // Linking the room to the volume creates the instance that the volume rule follows.
            model.Exchange.Associate(room, volume);

            var tool = new SimDataMappingTool("Tool");
            data.DataMappingTools.Add(tool);
            var rule = new SimDataMappingRuleComponent("Sheet");
            tool.Rules.Add(rule);
            tool.Rules.AddMapping(rule, room);
            var volumeRule = new SimDataMappingRuleVolume("Sheet");
            volumeRule.Properties.Add(SimDataMappingVolumeMappingProperties.Volume);
            rule.Rules.Add(volumeRule);
            var faceRule = new SimDataMappingRuleFace("Sheet") { ReferencePointParent = SimDataMappingReferencePoint.BottomLeft };
            faceRule.Properties.Add(SimDataMappingFaceMappingProperties.Area);
            // Only floor and ceiling faces pass, so the four wall faces of the box add no rows.
            faceRule.Filter.Add(new SimDataMappingFilterFace(SimDataMappingFaceFilterProperties.FaceType, SimDataMappingFaceType.FloorOrCeiling));
            volumeRule.Rules.Add(faceRule);

            // Floor and ceiling are listed below the volume; the model stays loaded as before
            var table = tool.Execute(null, "", false, false).Item1.Single().Item2;
            // The volume of 24 fills row 0, and the floor and ceiling areas of 8 fill rows 1 and
            // 2.
            Assert.Equal(new object[] { 24.0, 8.0, 8.0 }, new object[] { table[0, 0], table[1, 0], table[2, 0] });
            Assert.True(data.GeometryModels.TryGetGeometryModel(model.File, out _, false));
            // The model is still registered after Execute, so removing it succeeds.
            Assert.True(data.GeometryModels.RemoveGeometryModel(model));
        }

        [Fact]
        public void LibraryKeepsRulesAndResolvesMappingsAndReadRulesOnlyInItsProject()
        {
            var data = new ProjectData(null, null);
            var result = new SimDoubleParameter("result", "m", 0.0);
            var room = AddRoom(data, "R1", result);
            var (tool, rule, parameterRule) = AddTool(data);
            tool.MacroName = "Run";
            tool.Rules.AddMapping(rule, room);
            parameterRule.Filter.Add(new SimDataMappingFilterParameter(SimDataMappingParameterFilterProperties.Name, new Regex("res.*")));
            // The range is one cell at row 1, column 2 of sheet Out, read into result; the order
            // is row start, column start, row count, column count, as checked below.
            tool.ReadRules.Add(new SimDataMappingReadRule { SheetName = "Out", Range = new RowColumnRange(1, 2, 1, 1), Parameter = result });

            var file = new FileInfo(Path.Combine(Path.GetTempPath(), "datamapping_" + Guid.NewGuid().ToString("N") + ".xml"));
            try
            {
                ExcelDxfIO.Write(file, data);

                // Read back into its own project, the library becomes a second tool whose mapping
                // and read rule point at this project's room and parameter.
                ExcelDxfIO.ReadLibrary(file, new DXFParserInfo(Guid.Empty, data));
                var copy = data.DataMappingTools[1];
                // The imported tool receives a new id instead of keeping the one it was written
                // with.
                Assert.NotEqual(tool.Id, copy.Id);
                Assert.Equal("Run", copy.MacroName);
                var copyRule = Assert.Single(copy.Rules);
                Assert.Same(room, Assert.Single(copy.Rules.GetMappings(copyRule)));
                var copyParameterRule = (SimDataMappingRuleParameter)Assert.Single(copyRule.Rules);
                Assert.Equal(parameterRule.Properties, copyParameterRule.Properties);
                // The regex filter is rebuilt from its pattern text.
                Assert.Equal("res.*", copyParameterRule.Filter.Single().Value.ToString());
                var readRule = Assert.Single(copy.ReadRules);
                Assert.Same(result, readRule.Parameter);
                Assert.Equal((1, 2, 1, 1), (readRule.Range.RowStart, readRule.Range.ColumnStart, readRule.Range.RowCount, readRule.Range.ColumnCount));
                // Executing the copy proves the restored mapping is usable, not just present.
                Assert.Equal("R1", copy.Execute(null, "", false, false).Item1.Single().Item2[0, 0]);

                // Another project gets the rules, but neither the mappings nor the parameters of this project
                var other = new ProjectData(null, null);
                ExcelDxfIO.ReadLibrary(file, new DXFParserInfo(Guid.NewGuid(), other));
                var foreign = Assert.Single(other.DataMappingTools);
                Assert.Empty(foreign.Rules.Mappings);
                Assert.Null(foreign.ReadRules.Single().Parameter);
            }
            finally
            {
                file.Delete();
            }
        }

        [Fact]
        public void ExcelToolWritesIntoACopyThatKeepsTheExtension()
        {
            var data = new ProjectData(null, null);
            var room = AddRoom(data, "R1");
            var (tool, rule, _) = AddTool(data);
            tool.Rules.AddMapping(rule, room);
            // A unique folder keeps the workbook and its generated copies apart from other runs.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                var file = new FileInfo(Path.Combine(folder.FullName, "Book.xlsx"));
                // ClosedXML creates a workbook holding only the "Sheet" worksheet the rule
                // targets.
                using (var workbook = new ClosedXML.Excel.XLWorkbook())
                {
                    workbook.AddWorksheet("Sheet");
                    workbook.SaveAs(file.FullName);
                }

                // Excel is not there to run the macro: that step fails after the data is written
                var (errors, _) = ComponentBuilder.ViewNEW.DataMappingTools.ExcelToolExecuter.Execute(file, tool, null,
                    new ComponentBuilder.ViewNEW.DataMappingTools.ExcelToolExecutionSettings(), null);
                Assert.Single(errors);
                // The copy sits next to the source, named with " Copy" and keeping .xlsx.
                // ClosedXML's one-based cell (1,1) is table cell [0,0].
                var copy = new FileInfo(Path.Combine(folder.FullName, "Book Copy.xlsx"));
                using (var workbook = new ClosedXML.Excel.XLWorkbook(copy.FullName))
                    Assert.Equal("R1", workbook.Worksheet("Sheet").Cell(1, 1).GetString());

                // A second run does not overwrite the first copy
                ComponentBuilder.ViewNEW.DataMappingTools.ExcelToolExecuter.Execute(file, tool, null,
                    new ComponentBuilder.ViewNEW.DataMappingTools.ExcelToolExecutionSettings(), null);
                // When "Book Copy.xlsx" already exists, the next copy gets a counter in
                // parentheses.
                Assert.True(File.Exists(Path.Combine(folder.FullName, "Book Copy (1).xlsx")));
            }
            finally
            {
                // Recursive deletion also removes the workbook copies.
                folder.Delete(true);
            }
        }
    }
}
