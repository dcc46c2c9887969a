/*
 * Runs a data mapping tool over a set of components and round-trips the result through Excel.
 * Execute drives the whole sequence in order. The tool produces named tables, and the source
 * workbook is copied. TransferData writes each table into the matching sheet of the copy with
 * ClosedXML. ExecuteMacro opens the copy in Excel through COM to recalculate it and run the tool's
 * macro. Unmap then reads the tool's read rules back from the copy into parameters. A failing
 * stage adds a localized message to the error list and ends the run, so each later stage only
 * works on a file the earlier stages prepared.
 */
using ClosedXML.Excel;
using Microsoft.Office.Interop.Excel;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ComponentBuilder.ViewNEW.DataMappingTools
{
    /// <summary>
    /// Provides methods to perform an export to excel using <see cref="SimDataMappingTool"/>
    /// </summary>
    public static class ExcelToolExecuter
    {
        #region Execution

        /// <summary>
        /// Execute the <see cref="SimDataMappingTool"/>, mapping the parameteres to <paramref name="components"/> and transfering the data to the Excel file <paramref name="excelFile"/>.
        /// This copies <paramref name="excelFile"/> without changing the original
        /// </summary>
        /// <param name="excelFile">The excelfile to map the data to (not overridden)</param>
        /// <param name="tool">The mapping tools</param>
        /// <param name="components">Components</param>
        /// <param name="settings">Additional settings about the execution</param>
        /// <param name="dispatcher">The dispatcher for the application's main thread</param>
        public static (List<string>, List<string>) Execute(FileInfo excelFile, SimDataMappingTool tool, HashSet<SimComponent> components, ExcelToolExecutionSettings settings, Dispatcher dispatcher)
        {
            // Both lists are returned as the tuple (errors, warnings); errors end the run early,
            // but warnings never do.
            List<string> errors = new List<string>();
            List<string> warnings = new List<string>();

            // A missing input file is thrown rather than reported as an error string, so callers
            // must handle this exception themselves.
            if (!excelFile.Exists)
                throw new FileNotFoundException("Input file does not exist");

            List<(string, SimMultiValueBigTable)> resultTables;

            // The mapping runs before anything touches the disk; if it throws, no copy is made and
            // only the tool failure is reported.
            try
            {
                (resultTables, var mappedData) = tool.Execute(components, "", false, false);

                // Only one summary line is added, however many warnings there are; see
                // FormatWarningsMessage.
                if (mappedData.Warnings.Any())
                    warnings.Add(FormatWarningsMessage(mappedData));
            }
            catch (Exception e)
            {
                errors.Add(string.Format(SIMULTAN.Lang.CM_DMERRORS_TOOLFAILED, e.Message));
                return (errors, warnings);
            }

            // With no result tables there is nothing to write, so no copy, macro or read-back
            // happens and the lists are returned as they are.
            if (resultTables.Any())
            {
                //copy the file
                var copyTarget = Path.Combine(excelFile.Directory.FullName, string.Format(SIMULTAN.Lang.CM_DMTOOLEXECUTE_COPYTARGETNAME_FORMAT, Path.GetFileNameWithoutExtension(excelFile.Name)) + excelFile.Extension);
                // Without overriding, numbered names are tried in order until one does not exist;
                // e.g. if the first target and the count 1 name are taken, count 2 is used. With
                // OverrideExcelFile the loop is skipped and the first name is reused.
                int count = 0;
                while (!settings.OverrideExcelFile && File.Exists(copyTarget))
                {
                    count++;
                    copyTarget = Path.Combine(excelFile.Directory.FullName, string.Format(SIMULTAN.Lang.CM_DMTOOLEXECUTE_COPYTARGETNAME_COLLISION_FORMAT, Path.GetFileNameWithoutExtension(excelFile.Name), count) + excelFile.Extension);
                }

                FileInfo resultFile = null;

                try
                {
                    // The overwrite flag matches the naming loop: when overriding is off the
                    // target was chosen to be free, so no overwrite is requested.
                    resultFile = excelFile.CopyTo(copyTarget, settings.OverrideExcelFile);
                }
                catch (Exception e)
                {
                    errors.Add(string.Format(SIMULTAN.Lang.CM_DMERRORS_COPYFAILED, e.Message));
                    return (errors, warnings);
                }

                //transfer the data
                try
                {
                    // Because of the exception filter, a failure here is not caught while a
                    // debugger is attached and propagates out of Execute.
                    TransferData(resultFile, resultTables);
                }
                catch (Exception e) when (!Debugger.IsAttached)
                {
                    errors.Add(string.Format(SIMULTAN.Lang.CM_DMERRORS_DATATRANSFERFAILED, e.Message));
                    return (errors, warnings);
                }

                //execute the macro
                try
                {
                    // Runs after TransferData has saved and disposed its workbook, so Excel opens
                    // the file with the new values.
                    ExecuteMacro(resultFile, tool.MacroName);
                }
                catch (Exception e)
                {
                    errors.Add(string.Format(SIMULTAN.Lang.CM_DMERRORS_MACROFAILED, e.Message));
                    return (errors, warnings);
                }

                //re-read the data
                errors.AddRange(Unmap(resultFile, tool, settings, dispatcher));
            }


            // Reached both after a full run and when the tool produced no tables; Unmap's errors
            // are included here, but they did not stop it from processing the remaining rules.
            return (errors, warnings);
        }

        /// <summary>
        /// Transfers the data to the excel file, overrding data that is already there
        /// </summary>
        /// <param name="file">The file to transfer the data to</param>
        /// <param name="resultTables">The data to transfer</param>
        private static void TransferData(FileInfo file, List<(string, SimMultiValueBigTable)> resultTables)
        {
            // Tables are written by position, not by header: table cell [i, j] goes to sheet row i
            // + 1, column j + 1, so [0, 0] lands in A1 because ClosedXML cells are one-based.
            using (var wb = new XLWorkbook(file.FullName))
            {
                foreach (var rt in resultTables)
                {
                    // Tables whose name matches no sheet are skipped silently, unlike missing
                    // sheets in Unmap, which are reported.
                    var ws = wb.Worksheets.FirstOrDefault(x => x.Name == rt.Item1);
                    if (ws is null)
                        continue;

                    for (int i = 0; i < rt.Item2.RowHeaders.Count; i++)
                    {
                        for (int j = 0; j < rt.Item2.ColumnHeaders.Count; j++)
                        {
                            var cellValue = rt.Item2[i, j];
                            // Only double, int, bool and string values are written; any other
                            // value, including null, leaves whatever the cell already held.
                            switch (cellValue)
                            {
                                case double value: ws.Cell(i + 1, j + 1).Value = value; break;
                                case int value: ws.Cell(i + 1, j + 1).Value = value; break;
                                case bool value: ws.Cell(i + 1, j + 1).Value = value; break;
                                case string value: ws.Cell(i + 1, j + 1).Value = value; break;
                            }
                        }
                    }
                }

                // Saves over the copy in place, which has to happen before ExecuteMacro opens the
                // same file.
                wb.Save();
            }
        }

        /// <summary>
        /// Executes a macro on the specified file
        /// </summary>
        /// <param name="file">The excel file</param>
        /// <param name="macroName">The macro name</param>
        private static void ExecuteMacro(FileInfo file, string macroName)
        {
            //open the excel file
            Microsoft.Office.Interop.Excel.Application excelApp = new Microsoft.Office.Interop.Excel.Application();
            excelApp.Visible = true;
            Microsoft.Office.Interop.Excel.Workbooks excWorkbooks = excelApp.Workbooks;
            Workbook excWorkbook = excWorkbooks.Open(file.FullName, 0, false, 5, "", "", false, XlPlatform.xlWindows, "", true,
                false, 0, true, false, false);
            // Recalculates after opening, so formulas that depend on the transferred values are
            // current before the macro runs.
            excelApp.Calculate();

            try
            {
                excelApp.Run(macroName);
                // The macro's changes are saved to the copy so that Unmap can read them from disk.
                excWorkbook.Save();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The COM references are released in finally whether or not the macro succeeded; a
                // failure still reaches Execute through the rethrow.
                Marshal.ReleaseComObject(excWorkbook);
                Marshal.ReleaseComObject(excWorkbooks);
                Marshal.ReleaseComObject(excelApp);
            }
        }

        /// <summary>
        /// Maps data from a previously executed <see cref="SimDataMappingTool"/> back to the parameters
        /// </summary>
        /// <param name="file">The file to read the data from</param>
        /// <param name="tool">The mapping tool</param>
        /// <param name="dispatcher">The dispatcher for the application's main thread</param>
        /// <returns>A list of errors that occurred while reading the data</returns>
        private static List<string> Unmap(FileInfo file, SimDataMappingTool tool, ExcelToolExecutionSettings settings, Dispatcher dispatcher)
        {
            List<string> errors = new List<string>();

            // Opens the file read-only with FileShare.ReadWrite, so it can be read while another
            // process, such as the Excel instance from ExecuteMacro, still has it open.
            using (var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var wb = new XLWorkbook(stream))
            {
                // Taken once, so every table created in this pass gets the same timestamp in its
                // name.
                var timestamp = DateTime.Now;

                // Rules without a target parameter are skipped without an error.
                foreach (var rule in tool.ReadRules.Where(x => x.Parameter != null))
                {
                    // A missing sheet is reported and only that rule is skipped; the remaining
                    // rules still run.
                    var ws = wb.Worksheets.FirstOrDefault(x => x.Name == rule.SheetName);
                    if (ws is null)
                    {
                        errors.Add(string.Format(SIMULTAN.Lang.CM_DMTOOLEXECUTE_READRULE_SHEETNOTFOUND, rule.SheetName));
                        continue;
                    }

                    // A 1x1 range is treated as a scalar; anything larger becomes a table, even a
                    // single row or column.
                    if (rule.Range.ColumnCount == 1 && rule.Range.RowCount == 1)
                    {
                        //single value
                        var cell = ws.Cell(rule.Range.RowStart + 1, rule.Range.ColumnStart + 1);
                        // Range indices are zero-based, hence the +1 for ClosedXML. Cells that are
                        // not number, boolean or text, such as empty cells, pass null to the
                        // parameter.
                        if (cell.DataType == XLDataType.Number)
                            rule.Parameter.ConvertValueFrom(cell.GetDouble());
                        else if (cell.DataType == XLDataType.Boolean)
                            rule.Parameter.ConvertValueFrom(cell.GetBoolean());
                        else if (cell.DataType == XLDataType.Text)
                            rule.Parameter.ConvertValueFrom(cell.GetString());
                        else
                            rule.Parameter.ConvertValueFrom(null);

                        // Clearing ValueSource detaches any table the parameter pointed to, so
                        // after a scalar read it no longer refers to a table.
                        rule.Parameter.ValueSource = null;
                    }
                    else
                    {
                        //multi-value
                        List<List<object>> rows = new List<List<object>>();

                        // Rows are collected in the outer loop and columns in the inner one,
                        // giving rows[r][c] for the cell at (RowStart + r, ColumnStart + c).
                        for (int y = rule.Range.RowStart; y < rule.Range.RowStart + rule.Range.RowCount; y++)
                        {
                            // Empty or unsupported cells are padded with null, so every row keeps
                            // ColumnCount entries.
                            var row = new List<object>(rule.Range.RowCount);
                            for (int x = rule.Range.ColumnStart; x < rule.Range.ColumnStart + rule.Range.ColumnCount; x++)
                            {
                                var cell = ws.Cell(y + 1, x + 1);
                                switch (cell.DataType)
                                {
                                    case XLDataType.Boolean: row.Add(cell.GetBoolean()); break;
                                    case XLDataType.Number: row.Add(cell.GetDouble()); break;
                                    case XLDataType.Text: row.Add(cell.GetString()); break;
                                    default:
                                        row.Add(null);
                                        break;
                                }
                            }
                            rows.Add(row);
                        }
                        var rowHeader = new List<SimMultiValueBigTableHeader>(rule.Range.RowCount);
                        // Row headers carry the one-based Excel row number; e.g. RowStart 2 with
                        // RowCount 3 gives "3", "4", "5".
                        for (int y = rule.Range.RowStart; y < rule.Range.RowStart + rule.Range.RowCount; y++)
                            rowHeader.Add(new SimMultiValueBigTableHeader((y + 1).ToString(), string.Empty));
                        var columnHeader = new List<SimMultiValueBigTableHeader>(rule.Range.ColumnCount);
                        // Column headers come from SimMappedData.ToExcelColumn applied to the
                        // zero-based column index.
                        for (int x = rule.Range.ColumnStart; x < rule.Range.ColumnStart + rule.Range.ColumnCount; x++)
                            columnHeader.Add(new SimMultiValueBigTableHeader(SimMappedData.ToExcelColumn(x), string.Empty));

                        SimMultiValueBigTable table = null;
                        // The name combines the file name, the sheet name and the shared
                        // timestamp; it is only used if a new table has to be created.
                        var tableName = string.Format(SIMULTAN.Lang.CM_DMTOOLEXECUTE_TABLENAME, file.Name, rule.SheetName, timestamp);

                        var valueSource = rule.Parameter.ValueSource;
                        var bigTableSource = valueSource as SimMultiValueBigTableParameterSource;
                        // An existing table source is updated in place with ReplaceData, which
                        // keeps the parameter's link to it. The update runs synchronously on the
                        // main thread through the dispatcher.
                        if (bigTableSource is not null)
                        {
                            dispatcher.Invoke(new Action(() =>
                            {
                                bigTableSource.Table.ReplaceData(columnHeader, rowHeader, rows, true);
                            }));
                        }
                        else
                        {
                            //create a new table and attach it to the parameter
                            table = new SimMultiValueBigTable(tableName, SIMULTAN.Lang.CM_DMTOOLEXECUTE_COLUMNDESCRIPTION, SIMULTAN.Lang.CM_DMTOOLEXECUTE_ROWDESCRIPTION, columnHeader, rowHeader, rows, false);

                            // The table is built on the calling thread. It is added to the
                            // project's value manager and linked to the parameter only inside the
                            // main-thread dispatcher call.
                            dispatcher.Invoke(new Action(() =>
                            {
                                rule.Parameter.Factory.ProjectData.ValueManager.Add(table);
                                rule.Parameter.ValueSource = (SimParameterValueSource)table.CreateNewPointer();
                            }));
                        }
                    }
                }
            }

            // Holds only sheet-not-found messages; exceptions thrown while reading propagate out
            // of Execute to its caller.
            return errors;
        }

        #endregion

        #region Warnings

        /// <summary>
        /// Dictionary for messages of <see cref="SimDataMappingWarningType"/>
        /// </summary>
        private static Dictionary<SimDataMappingWarningType, string> warningFormatStrings = new Dictionary<SimDataMappingWarningType, string>()
        {
            { SimDataMappingWarningType.DataWasOverriden, SIMULTAN.Lang.CM_DATAMAPPING_WARNING_OVERRIDEDATA }
        };

        /// <summary>
        /// Formats the message for warnings generated by a <see cref="SimDataMappingTool"/>
        /// </summary>
        /// <param name="data">The mapped data</param>
        /// <returns>A string of warnings</returns>
        public static string FormatWarningsMessage(SimMappedData data)
        {
            // Only the first warning is spelled out; the others appear only in the total count of
            // the final message.
            if (data.Warnings.Any())
            {
                // Its type must have an entry in warningFormatStrings, which here holds only
                // DataWasOverriden; any other type makes the dictionary lookup throw.
                var warning = data.Warnings.First();

                //get the message
                string warning_msg = string.Format(
                    warningFormatStrings[warning.Type],
                    warning.Rule.Name, warning.SheetName, warning.Index.Column, warning.Index.Row);

                //generate the format string
                return string.Format(SIMULTAN.Lang.CM_DATAMAPPING_WARNING_FORMAT, data.Warnings.Count(), warning_msg);
            }

            // With no warnings the result is an empty string rather than null.
            return string.Empty;
        }

        /// <summary>
        /// Formats and displays any warnings generated while executing a <see cref="SimDataMappingTool"/>
        /// </summary>
        /// <param name="data">The mapped data containing potential warnings</param>
        /// <param name="serviceProvider">The service provider to get the messagebox service from</param>
        public static void DisplayWarningsMessage(SimMappedData data, IServicesProvider serviceProvider)
        {
            // Nothing is shown when there are no warnings, so callers can call this without
            // checking first.
            if (data.Warnings.Any())
            {
                var message = FormatWarningsMessage(data);
                // The message service is resolved from the given provider on each call.
                var msgService = serviceProvider.GetService<IMessageService>();
                msgService.ShowMessage(message, SIMULTAN.Lang.CM_DATAMAPPING_WARNING_TITLE, MessageType.Warning);
            }
        }

        #endregion
    }
}
