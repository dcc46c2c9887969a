namespace SIMULTAN {
    using System;
    
    
    public partial class Lang {
        
        public static string CM_MULTIVALUESELECTION_PICK_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MULTIVALUESELECTION_PICK_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a multivalue....
        /// </summary>
        public static string CM_MULTIVALUESELECTION_TEXT {
            get {
                return ResourceManager.GetString("CM_MULTIVALUESELECTION_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field.
        /// </summary>
        public static string CM_MULTIVALUETYPE_FIELD {
            get {
                return ResourceManager.GetString("CM_MULTIVALUETYPE_FIELD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Function.
        /// </summary>
        public static string CM_MULTIVALUETYPE_FUNCTION {
            get {
                return ResourceManager.GetString("CM_MULTIVALUETYPE_FUNCTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        public static string CM_MULTIVALUETYPE_TABLE {
            get {
                return ResourceManager.GetString("CM_MULTIVALUETYPE_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add column.
        /// </summary>
        public static string CM_MV_ADD_COLUMN {
            get {
                return ResourceManager.GetString("CM_MV_ADD_COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add row.
        /// </summary>
        public static string CM_MV_ADD_ROW {
            get {
                return ResourceManager.GetString("CM_MV_ADD_ROW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy of {0}.
        /// </summary>
        public static string CM_MV_COPY_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_MV_COPY_NAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Datatype:.
        /// </summary>
        public static string CM_MV_DATATYPE {
            get {
                return ResourceManager.GetString("CM_MV_DATATYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Boolean.
        /// </summary>
        public static string CM_MV_DATATYPE_BOOL {
            get {
                return ResourceManager.GetString("CM_MV_DATATYPE_BOOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Real.
        /// </summary>
        public static string CM_MV_DATATYPE_DOUBLE {
            get {
                return ResourceManager.GetString("CM_MV_DATATYPE_DOUBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integer.
        /// </summary>
        public static string CM_MV_DATATYPE_INT {
            get {
                return ResourceManager.GetString("CM_MV_DATATYPE_INT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undefined.
        /// </summary>
        public static string CM_MV_DATATYPE_NULL {
            get {
                return ResourceManager.GetString("CM_MV_DATATYPE_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string CM_MV_DATATYPE_STRING {
            get {
                return ResourceManager.GetString("CM_MV_DATATYPE_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default unit:.
        /// </summary>
        public static string CM_MV_DEFAULT_UNIT {
            get {
                return ResourceManager.GetString("CM_MV_DEFAULT_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string CM_MV_DELETE {
            get {
                return ResourceManager.GetString("CM_MV_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete multivalue.
        /// </summary>
        public static string CM_MV_DELETE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_DELETE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete unused.
        /// </summary>
        public static string CM_MV_DELETE_UNUSED {
            get {
                return ResourceManager.GetString("CM_MV_DELETE_UNUSED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deletes all unused multivalues.
        ///Unused values can be quickly removed with this function..
        /// </summary>
        public static string CM_MV_DELETE_UNUSED_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_DELETE_UNUSED_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate.
        /// </summary>
        public static string CM_MV_DUPLICATE {
            get {
                return ResourceManager.GetString("CM_MV_DUPLICATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicates the selected multivalue.
        ///A window will open to edit the new multivalue..
        /// </summary>
        public static string CM_MV_DUPLICATE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_DUPLICATE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string CM_MV_EDIT {
            get {
                return ResourceManager.GetString("CM_MV_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel Workbook (*.xlsx)|*.xlsx|Excel 97-2003 Workbook|*.xls.
        /// </summary>
        public static string CM_MV_EXCEL_DIALOG_FILTER {
            get {
                return ResourceManager.GetString("CM_MV_EXCEL_DIALOG_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a file for import table.
        /// </summary>
        public static string CM_MV_EXCEL_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("CM_MV_EXCEL_DIALOG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not load table from Excel file.
        ///Check to make sure that the cells all contain valid values..
        /// </summary>
        public static string CM_MV_EXCEL_IMPORT_FAILED {
            get {
                return ResourceManager.GetString("CM_MV_EXCEL_IMPORT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Table.
        /// </summary>
        public static string CM_MV_EXCEL_IMPORT_FAILED_TITLE {
            get {
                return ResourceManager.GetString("CM_MV_EXCEL_IMPORT_FAILED_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please close the Excel file before importing this multivalue table..
        /// </summary>
        public static string CM_MV_EXCEL_IN_USE {
            get {
                return ResourceManager.GetString("CM_MV_EXCEL_IN_USE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Excel.
        /// </summary>
        public static string CM_MV_EXCEL_IN_USE_TITLE {
            get {
                return ResourceManager.GetString("CM_MV_EXCEL_IN_USE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string CM_MV_EXPORT_CSV {
            get {
                return ResourceManager.GetString("CM_MV_EXPORT_CSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exports the multivalue library to a csv file to enable a quick import on other machines.
        ///This does not include the graphs and other multivalues..
        /// </summary>
        public static string CM_MV_EXPORT_LIB_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_EXPORT_LIB_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string CM_MV_FILTER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("CM_MV_FILTER_PLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string CM_MV_IMPORT {
            get {
                return ResourceManager.GetString("CM_MV_IMPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string CM_MV_IMPORT_CSV {
            get {
                return ResourceManager.GetString("CM_MV_IMPORT_CSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imports a multivalue library to the current project.
        ///This does not include the graphs and other multivalues..
        /// </summary>
        public static string CM_MV_IMPORT_LIB_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_IMPORT_LIB_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import MVBT.
        /// </summary>
        public static string CM_MV_IMPORT_MVBT {
            get {
                return ResourceManager.GetString("CM_MV_IMPORT_MVBT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import a multivalue table from Excel.
        ///Instead of using the first column for numbers, it will try to find row headers that can be parsed into numbers..
        /// </summary>
        public static string CM_MV_IMPORT_MVBT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_IMPORT_MVBT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import MVBT With Names.
        /// </summary>
        public static string CM_MV_IMPORT_MVBT_WITH_NAMES {
            get {
                return ResourceManager.GetString("CM_MV_IMPORT_MVBT_WITH_NAMES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import a multivalue table from Excel`n Instead of using the first column for numbers, it will try to find row headers that can be parsed into numbers.
        /// </summary>
        public static string CM_MV_IMPORT_MVBT_WITH_NAMES_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_IMPORT_MVBT_WITH_NAMES_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert column after.
        /// </summary>
        public static string CM_MV_INSERT_COLUMN_AFTER {
            get {
                return ResourceManager.GetString("CM_MV_INSERT_COLUMN_AFTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert column before.
        /// </summary>
        public static string CM_MV_INSERT_COLUMN_BEFORE {
            get {
                return ResourceManager.GetString("CM_MV_INSERT_COLUMN_BEFORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert row after.
        /// </summary>
        public static string CM_MV_INSERT_ROW_AFTER {
            get {
                return ResourceManager.GetString("CM_MV_INSERT_ROW_AFTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert row before.
        /// </summary>
        public static string CM_MV_INSERT_ROW_BEFORE {
            get {
                return ResourceManager.GetString("CM_MV_INSERT_ROW_BEFORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend Z-Axis.
        /// </summary>
        public static string CM_MV_INSERT_Z_AXIS {
            get {
                return ResourceManager.GetString("CM_MV_INSERT_Z_AXIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolate.
        /// </summary>
        public static string CM_MV_INTERPOLATE {
            get {
                return ResourceManager.GetString("CM_MV_INTERPOLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string CM_MV_NAME {
            get {
                return ResourceManager.GetString("CM_MV_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string CM_MV_NEW {
            get {
                return ResourceManager.GetString("CM_MV_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi-Value-Table.
        /// </summary>
        public static string CM_MV_NEW_MVBT {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVBT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}→  .
        /// </summary>
        public static string CM_MV_NEW_MVBT_COLUMN_HEADER_FORMAT {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVBT_COLUMN_HEADER_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New MVBT.
        /// </summary>
        public static string CM_MV_NEW_MVBT_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVBT_NAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}→  .
        /// </summary>
        public static string CM_MV_NEW_MVBT_ROW_HEADER_FORMAT {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVBT_ROW_HEADER_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a new multi-value-table.
        ///This multivalue is ideal to represent 2D structural data..
        /// </summary>
        public static string CM_MV_NEW_MVBT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVBT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X-Unit:.
        /// </summary>
        public static string CM_MV_NEW_MVBT_UNIT_X {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVBT_UNIT_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y-Unit:.
        /// </summary>
        public static string CM_MV_NEW_MVBT_UNIT_Y {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVBT_UNIT_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Function.
        /// </summary>
        public static string CM_MV_NEW_MVF {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Function.
        /// </summary>
        public static string CM_MV_NEW_MVF_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVF_NAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a new function.
        ///Functions are used to store numerical functions based on points. If multiple functions are linked, they form a multi-function..
        /// </summary>
        public static string CM_MV_NEW_MVF_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVF_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X-Unit:.
        /// </summary>
        public static string CM_MV_NEW_MVF_UNIT_X {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVF_UNIT_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y-Unit:.
        /// </summary>
        public static string CM_MV_NEW_MVF_UNIT_Y {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVF_UNIT_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-Unit:..
        /// </summary>
        public static string CM_MV_NEW_MVF_UNIT_Z {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVF_UNIT_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi-Value-Table.
        /// </summary>
        public static string CM_MV_NEW_MVT {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New MVT.
        /// </summary>
        public static string CM_MV_NEW_MVT_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVT_NAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a new multi-value-table.
        ///This multivalue is ideal to represent 2D structural data..
        /// </summary>
        public static string CM_MV_NEW_MVT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X-Unit:.
        /// </summary>
        public static string CM_MV_NEW_MVT_UNIT_X {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVT_UNIT_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y-Unit:.
        /// </summary>
        public static string CM_MV_NEW_MVT_UNIT_Y {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVT_UNIT_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z-Unit:..
        /// </summary>
        public static string CM_MV_NEW_MVT_UNIT_Z {
            get {
                return ResourceManager.GetString("CM_MV_NEW_MVT_UNIT_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string CM_MV_OPEN {
            get {
                return ResourceManager.GetString("CM_MV_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Z-Axis.
        /// </summary>
        public static string CM_MV_REMOVE_Z {
            get {
                return ResourceManager.GetString("CM_MV_REMOVE_Z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multivalues.
        /// </summary>
        public static string CM_MV_RIBBON_HEADER {
            get {
                return ResourceManager.GetString("CM_MV_RIBBON_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Boolean.
        /// </summary>
        public static string CM_MV_TYPETEXT_BOOL {
            get {
                return ResourceManager.GetString("CM_MV_TYPETEXT_BOOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Real.
        /// </summary>
        public static string CM_MV_TYPETEXT_DOUBLE {
            get {
                return ResourceManager.GetString("CM_MV_TYPETEXT_DOUBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integer.
        /// </summary>
        public static string CM_MV_TYPETEXT_INT {
            get {
                return ResourceManager.GetString("CM_MV_TYPETEXT_INT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Long.
        /// </summary>
        public static string CM_MV_TYPETEXT_LONG {
            get {
                return ResourceManager.GetString("CM_MV_TYPETEXT_LONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undefined.
        /// </summary>
        public static string CM_MV_TYPETEXT_NULL {
            get {
                return ResourceManager.GetString("CM_MV_TYPETEXT_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string CM_MV_TYPETEXT_STRING {
            get {
                return ResourceManager.GetString("CM_MV_TYPETEXT_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ULong.
        /// </summary>
        public static string CM_MV_TYPETEXT_ULONG {
            get {
                return ResourceManager.GetString("CM_MV_TYPETEXT_ULONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked Values.
        /// </summary>
        public static string CM_MV_VALUEPOINTER {
            get {
                return ResourceManager.GetString("CM_MV_VALUEPOINTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undefined / False.
        /// </summary>
        public static string CM_MVBOOL_FALSE {
            get {
                return ResourceManager.GetString("CM_MVBOOL_FALSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to True.
        /// </summary>
        public static string CM_MVBOOL_TRUE {
            get {
                return ResourceManager.GetString("CM_MVBOOL_TRUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit: {0}.
        /// </summary>
        public static string CM_MVBT_EDITOR_TITLE_FORMAT {
            get {
                return ResourceManager.GetString("CM_MVBT_EDITOR_TITLE_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Multi-Value-Table.
        /// </summary>
        public static string CM_MVBT_POINTER_TEXT_FORMAT {
            get {
                return ResourceManager.GetString("CM_MVBT_POINTER_TEXT_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SEPARATE_[cell].
        /// </summary>
        public static string CM_MVCALC_RESULTNAME {
            get {
                return ResourceManager.GetString("CM_MVCALC_RESULTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SEPARATE_AVG.
        /// </summary>
        public static string CM_MVCALC_RESULTNAME_AVG {
            get {
                return ResourceManager.GetString("CM_MVCALC_RESULTNAME_AVG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate average.
        /// </summary>
        public static string CM_MVCALCEDIT_AVERAGE {
            get {
                return ResourceManager.GetString("CM_MVCALCEDIT_AVERAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression is invalid.
        ///Continue without the results?.
        /// </summary>
        public static string CM_MVCALCEDIT_INVALIDEXPRESSION {
            get {
                return ResourceManager.GetString("CM_MVCALCEDIT_INVALIDEXPRESSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Iterations.
        /// </summary>
        public static string CM_MVCALCEDIT_ITERATIONS {
            get {
                return ResourceManager.GetString("CM_MVCALCEDIT_ITERATIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Override.
        /// </summary>
        public static string CM_MVCALCEDIT_OVERRIDE {
            get {
                return ResourceManager.GetString("CM_MVCALCEDIT_OVERRIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Store in separate.
        /// </summary>
        public static string CM_MVCALCEDIT_SEPARATE {
            get {
                return ResourceManager.GetString("CM_MVCALCEDIT_SEPARATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string CM_MVCALCEDIT_SHOWHELP {
            get {
                return ResourceManager.GetString("CM_MVCALCEDIT_SHOWHELP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi-Value-Table Calculation.
        /// </summary>
        public static string CM_MVCALCEDIT_TITLE {
            get {
                return ResourceManager.GetString("CM_MVCALCEDIT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clamp.
        /// </summary>
        public static string CM_MVCALCEDITOR_CLAMP {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_CLAMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clamp [name] at:.
        /// </summary>
        public static string CM_MVCALCEDITOR_CLAMP_AT {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_CLAMP_AT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clamp [name]_[row]_[column] to [name]_AVERAGE*[sigma] at:.
        /// </summary>
        public static string CM_MVCALCEDITOR_CLAMP_SIGMA {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_CLAMP_SIGMA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking this box will restrict the randomized values to a certain distance from the corresponding average value.
        ///The column [name] will be clamped to: [name]_AVERAGE*[sigma]..
        /// </summary>
        public static string CM_MVCALCEDITOR_CLAMP_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_CLAMP_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Columns.
        /// </summary>
        public static string CM_MVCALCEDITOR_COLUMNS {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_COLUMNS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression defines a new column with a specified name.
        ///You can access values in other rows and columns with the following syntax: `[name]`
        ///Other columns can be accessed by their name while rows can be accessed by their row header.
        ///Additionally, any value can be accessed by its row or column number with the syntax `row` or `column`.
        ///Attention: Row and column indices start at one, so the first row/column is `1`.
        ///Random Calculations
        ///Calculations may be weighted by using randomized values.
        ///A random value can be created using one of the following functions:
        ///`rnd_mean([mu], [sigma])`: Create a random number using the normal distribution expression N(mu,sigma^2).
        ///`rnd_uniFom([min], [max])`: Create a random number using a unifom distribution in the range of [min, max[ ..
        /// </summary>
        public static string CM_MVCALCEDITOR_NOTBOUND {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_NOTBOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}-{1}.
        /// </summary>
        public static string CM_MVCALCEDITOR_NOTBOUND_SHORT {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_NOTBOUND_SHORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Randomize values.
        /// </summary>
        public static string CM_MVCALCEDITOR_RANDENABLE {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_RANDENABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random average distribution.
        /// </summary>
        public static string CM_MVCALCEDITOR_RANDMU {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_RANDMU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Values will be accessed by their corresponding average value:
        ///- [name] will be distributed around `[name]_AVERAGE`.
        ///- [name]_[row]_[column] will be distributed around [name]_AVERAGE *time(sigmaId)*.
        ///`[row]` and `[column] represent indices that start at one..
        /// </summary>
        public static string CM_MVCALCEDITOR_RANDMU_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_RANDMU_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Randomize.
        /// </summary>
        public static string CM_MVCALCEDITOR_RANDOMIZE {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_RANDOMIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random standard deviation.
        /// </summary>
        public static string CM_MVCALCEDITOR_RANDSIGMA {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_RANDSIGMA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The column [name] will be distributed by the following values.
        ///The expression accepts the following parameters: `[name]` the current cell value.
        ///Values of other cells can be accessed by referring to that column by name or the row by its row header.
        ///Additionally, any value can be accessed by its row or column number with the syntax `row` or `column`.
        ///Attention: Row and column indices start at one, so the first row/column is `1`.
        ///Additionally, named sigmas may be specified..
        /// </summary>
        public static string CM_MVCALCEDITOR_RANDSIGMA_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_RANDSIGMA_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate from:.
        /// </summary>
        public static string CM_MVCALCEDITOR_RANGE {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rows.
        /// </summary>
        public static string CM_MVCALCEDITOR_ROWS {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_ROWS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random absolute standard deviation.
        /// </summary>
        public static string CM_MVCALCEDITOR_SIGMAABS {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_SIGMAABS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Values will be accessed by their corresponding average value and standard deviation:
        ///- [name]_SIGMA will be distributed with the standard deviation absolute to average.
        ///The standard deviation sigmaId can be specified as named sigma .
        ///- [name]_[row]_[column] will be distributed similarly to the value at the same position in [name]_SIGMA of the corresponding sigma name.
        ///`[row]` and `[column] represent indices that start at one..
        /// </summary>
        public static string CM_MVCALCEDITOR_SIGMAABS_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_SIGMAABS_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Random relative standard deviation.
        /// </summary>
        public static string CM_MVCALCEDITOR_SIGMAREL {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_SIGMAREL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Values will be accessed by their corresponding average value and standard deviation:
        ///- [name]_SIGMA will be distributed with the standard deviation relative to average. A value of 1 corresponds to average +- 1*average.
        ///(Negative and positive values are accepted, thus the result always lays in [[average] + [average], [average] - [average]]).
        ///The standard deviation sigmaId can be specified as named sigma .
        ///- [name]_[row]_[column] will be distributed similarly to the value at the same position in [name]_SIGMA of the corresponding sigmaId.
        ///`[row]` and `[column] represent indices that start at one..
        /// </summary>
        public static string CM_MVCALCEDITOR_SIGMAREL_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_SIGMAREL_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}\{1}\{2}.
        /// </summary>
        public static string CM_MVCALCEDITOR_SIZEFORMAT {
            get {
                return ResourceManager.GetString("CM_MVCALCEDITOR_SIZEFORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression defines a new column that can be filled automatically.
        ///You can access values in other rows and columns with the following syntax: `[name]`
        ///Other columns can be accessed by their name while rows can be accessed by their row header.
        ///Additionally, any value can be accessed by its row or column number with the syntax `row` or `column`.
        ///Attention: Row and column indices start at one, so the first row/column is `1`.
        ///Random Calculations
        ///Calculations may be weighted by using randomized values.
        ///A random value can be created using one of the following functions:
        ///`rnd_mean([mu], [sigma])`: Create a random number using the normal distribution expression N(mu,sigma^2).
        ///`rnd_uniFom([min], [max])`: Create a random number using a unifom distribution in the range of [min, max[ ..
        /// </summary>
        public static string CM_MVCALCHELP_GENERAL {
            get {
                return ResourceManager.GetString("CM_MVCALCHELP_GENERAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi-Value-Function with 2D graphs.
        /// </summary>
        public static string CM_MVF_2D {
            get {
                return ResourceManager.GetString("CM_MVF_2D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add graph.
        /// </summary>
        public static string CM_MVF_ADD_GRAPH {
            get {
                return ResourceManager.GetString("CM_MVF_ADD_GRAPH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can drag a value from your simulation model here to use that value as a scaling factor..
        /// </summary>
        public static string CM_MVF_AXIS_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MVF_AXIS_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove graph.
        /// </summary>
        public static string CM_MVF_DELETE_GRAPH {
            get {
                return ResourceManager.GetString("CM_MVF_DELETE_GRAPH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove selected point.
        /// </summary>
        public static string CM_MVF_DELETE_POINT {
            get {
                return ResourceManager.GetString("CM_MVF_DELETE_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit range.
        /// </summary>
        public static string CM_MVF_EDIT_RANGE_TITLE {
            get {
                return ResourceManager.GetString("CM_MVF_EDIT_RANGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit x-range.
        /// </summary>
        public static string CM_MVF_EDIT_X_RANGE {
            get {
                return ResourceManager.GetString("CM_MVF_EDIT_X_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit y-range.
        /// </summary>
        public static string CM_MVF_EDIT_Y_RANGE {
            get {
                return ResourceManager.GetString("CM_MVF_EDIT_Y_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit: {0}.
        /// </summary>
        public static string CM_MVF_EDITOR_TITLE_FORMAT {
            get {
                return ResourceManager.GetString("CM_MVF_EDITOR_TITLE_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A function needs the greatest value to be bigger than the least value!.
        /// </summary>
        public static string CM_MVF_ERROR_MAX_LQ_MIN {
            get {
                return ResourceManager.GetString("CM_MVF_ERROR_MAX_LQ_MIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Override.
        /// </summary>
        public static string CM_MVF_EXPORT_EXISTING {
            get {
                return ResourceManager.GetString("CM_MVF_EXPORT_EXISTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format:.
        /// </summary>
        public static string CM_MVF_EXPORT_FORMAT {
            get {
                return ResourceManager.GetString("CM_MVF_EXPORT_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string CM_MVF_EXPORT_NEW {
            get {
                return ResourceManager.GetString("CM_MVF_EXPORT_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selects the target table from the project..
        /// </summary>
        public static string CM_MVF_EXPORT_PICK_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_MVF_EXPORT_PICK_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export settings.
        /// </summary>
        public static string CM_MVF_EXPORT_SETTINGS {
            get {
                return ResourceManager.GetString("CM_MVF_EXPORT_SETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Steps:.
        /// </summary>
        public static string CM_MVF_EXPORT_STEPS {
            get {
                return ResourceManager.GetString("CM_MVF_EXPORT_STEPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Multi-Value-Function.
        /// </summary>
        public static string CM_MVF_EXPORT_TITLE {
            get {
                return ResourceManager.GetString("CM_MVF_EXPORT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend dataset.
        /// </summary>
        public static string CM_MVF_EXTEND_POINT {
            get {
                return ResourceManager.GetString("CM_MVF_EXTEND_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add point.
        /// </summary>
        public static string CM_MVF_INSERT_POINT {
            get {
                return ResourceManager.GetString("CM_MVF_INSERT_POINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ymax:.
        /// </summary>
        public static string CM_MVF_MAXIMUM {
            get {
                return ResourceManager.GetString("CM_MVF_MAXIMUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ymin:.
        /// </summary>
        public static string CM_MVF_MINIMUM {
            get {
                return ResourceManager.GetString("CM_MVF_MINIMUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New name.
        /// </summary>
        public static string CM_MVF_NEWNAME {
            get {
                return ResourceManager.GetString("CM_MVF_NEWNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Multi-Value-Function.
        /// </summary>
        public static string CM_MVF_POINTER_TEXT_FORMAT {
            get {
                return ResourceManager.GetString("CM_MVF_POINTER_TEXT_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string CM_MVFEXPORT_DEFAULT_X_UNIT {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_DEFAULT_X_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name already exists!.
        /// </summary>
        public static string CM_MVFEXPORT_ERR_NAMEEXISTS {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_ERR_NAMEEXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Function Export.
        /// </summary>
        public static string CM_MVFEXPORT_ERR_NAMEEXISTS_TITLE {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_ERR_NAMEEXISTS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name of the function can not be empty!.
        /// </summary>
        public static string CM_MVFEXPORT_ERR_NEWNAME_EMPTY {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_ERR_NEWNAME_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a target value table!.
        /// </summary>
        public static string CM_MVFEXPORT_ERR_NOTABLESELECTED {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_ERR_NOTABLESELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stepsize is invalid! Please enter a valid number..
        /// </summary>
        public static string CM_MVFEXPORT_ERR_STEPSIZE {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_ERR_STEPSIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string CM_MVFEXPORT_NO_TABLE {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_NO_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Override.
        /// </summary>
        public static string CM_MVFEXPORT_OVERRIDE {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_OVERRIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Override.
        /// </summary>
        public static string CM_MVFEXPORT_OVERRIDE_TITLE {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_OVERRIDE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total graph.
        /// </summary>
        public static string CM_MVFEXPORT_SOURCE_ALL {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_SOURCE_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible part.
        /// </summary>
        public static string CM_MVFEXPORT_SOURCE_VISIBLE {
            get {
                return ResourceManager.GetString("CM_MVFEXPORT_SOURCE_VISIBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Functions.
        /// </summary>
        public static string CM_MVFRIBBON_HEADER {
            get {
                return ResourceManager.GetString("CM_MVFRIBBON_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add parameters.
        /// </summary>
        public static string CM_MVP_CREATE_PARAMETERS {
            get {
                return ResourceManager.GetString("CM_MVP_CREATE_PARAMETERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove selected.
        /// </summary>
        public static string CM_MVP_REMOVE {
            get {
                return ResourceManager.GetString("CM_MVP_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resets the selected multivalue to its initial value..
        /// </summary>
        public static string CM_MVP_RESET {
            get {
                return ResourceManager.GetString("CM_MVP_RESET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select multivalue.
        /// </summary>
        public static string CM_MVP_SELECT {
            get {
                return ResourceManager.GetString("CM_MVP_SELECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Different values.
        /// </summary>
        public static string CM_MVPOINTER_DIFFERENT_VALUES {
            get {
                return ResourceManager.GetString("CM_MVPOINTER_DIFFERENT_VALUES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit: {0}.
        /// </summary>
        public static string CM_MVT_EDITOR_TITLE_FORMAT {
            get {
                return ResourceManager.GetString("CM_MVT_EDITOR_TITLE_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Multi-Value-Table.
        /// </summary>
        public static string CM_MVT_POINTER_TEXT_FORMAT {
            get {
                return ResourceManager.GetString("CM_MVT_POINTER_TEXT_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First node.
        /// </summary>
        public static string CM_NETWORK_FIRSTNODE {
            get {
                return ResourceManager.GetString("CM_NETWORK_FIRSTNODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last node.
        /// </summary>
        public static string CM_NETWORK_LASTNODE {
            get {
                return ResourceManager.GetString("CM_NETWORK_LASTNODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New name:.
        /// </summary>
        public static string CM_NETWORK_NEW_NAME {
            get {
                return ResourceManager.GetString("CM_NETWORK_NEW_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name already exists!
        ///Please enter a new name.
        ///You can also overwrite the existing file..
        /// </summary>
        public static string CM_NETWORK_NEW_NAME_COLLISION {
            get {
                return ResourceManager.GetString("CM_NETWORK_NEW_NAME_COLLISION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Node {0}.
        /// </summary>
        public static string CM_NETWORK_NODE_NAME_FORMAT {
            get {
                return ResourceManager.GetString("CM_NETWORK_NODE_NAME_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning!.
        /// </summary>
        public static string CM_NETWORK_OPERATION_TITLE {
            get {
                return ResourceManager.GetString("CM_NETWORK_OPERATION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removes the selected simulation networks..
        /// </summary>
        public static string CM_NETWORKS_DELETE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_NETWORKS_DELETE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicates the selected simulation networks..
        /// </summary>
        public static string CM_NETWORKS_DUPLICATE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_NETWORKS_DUPLICATE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string CM_NETWORKS_EDIT {
            get {
                return ResourceManager.GetString("CM_NETWORKS_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open selected simulation networks for editing..
        /// </summary>
        public static string CM_NETWORKS_EDIT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_NETWORKS_EDIT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string CM_NETWORKS_EXPORT {
            get {
                return ResourceManager.GetString("CM_NETWORKS_EXPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stores the selected simulation networks ouside of SIMULTAN.
        ///To reload them into the project, use the import function..
        /// </summary>
        public static string CM_NETWORKS_EXPORT_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_NETWORKS_EXPORT_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GoUpInTree.
        /// </summary>
        public static string CM_NETWORKS_GOUPINTREE {
            get {
                return ResourceManager.GetString("CM_NETWORKS_GOUPINTREE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Goup to the Facility or Site Tree in Data 2 Room.
        /// </summary>
        public static string CM_NETWORKS_GOUPINTREE_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_NETWORKS_GOUPINTREE_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string CM_NETWORKS_NEW {
            get {
                return ResourceManager.GetString("CM_NETWORKS_NEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simulation-Network.
        /// </summary>
        public static string CM_NETWORKS_NEW_SIMNETWORK {
            get {
                return ResourceManager.GetString("CM_NETWORKS_NEW_SIMNETWORK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a new simulation-network..
        /// </summary>
        public static string CM_NETWORKS_NEW_SIMNETWORK_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_NETWORKS_NEW_SIMNETWORK_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Simulation-Network.
        /// </summary>
        public static string CM_NETWORKS_NEW_TOOLTIP {
            get {
                return ResourceManager.GetString("CM_NETWORKS_NEW_TOOLTIP", resourceCulture);
            }
        }
    }
}
